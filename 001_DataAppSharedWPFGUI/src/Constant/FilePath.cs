using WelmeLio.ApplicationCore.Boot.Interfaces;
using System.IO;

namespace DataApp.Shared.WPFGUI.Constant
{
    public static class FilePath
    {
        public const string UserCommon = "Common";

        /// <summary>
        /// Every path sits in the Common folder under UserDataPath. CreateDirectory does nothing
        /// when the folder exists, so each call can run it. For example, "D:\Data" gives
        /// "D:\Data\Common\Profiles.json".
        /// </summary>
        public static string Profiles_GetPath(this IAppEnvironmentService appEnvironment)
        {
            string userCommon = appEnvironment.UserDataPath + $"\\{UserCommon}";

            // Ensure folder exists
            System.IO.Directory.CreateDirectory(userCommon);

            // Path to the file we are accessing
            return userCommon + "\\Profiles.json";
        }

        public static string Gestures_GetPath(this IAppEnvironmentService appEnvironment)
        {
            string userCommon = appEnvironment.UserDataPath + $"\\{UserCommon}";

            // Ensure folder exists
            System.IO.Directory.CreateDirectory(userCommon);

            // Path to the file we are accessing
            return userCommon + "\\Gestures.json";
        }
        /// <summary>
        /// Returns the CleanerCommands.json path in the same Common folder, and creates the folder
        /// first like the other methods.
        /// </summary>
        public static string Gestures_CleanerCommands(this IAppEnvironmentService appEnvironment)
        {
            string userCommon = appEnvironment.UserDataPath + $"\\{UserCommon}";

            // Ensure folder exists
            System.IO.Directory.CreateDirectory(userCommon);

            // Path to the file we are accessing
            return userCommon + "\\CleanerCommands.json";
        }
        
        public static string Location_GetPath(this IAppEnvironmentService appEnvironment)
        {
            string userCommon = appEnvironment.UserDataPath + $"\\{UserCommon}";

            // Ensure folder exists
            System.IO.Directory.CreateDirectory(userCommon);

            // Path to the file we are accessing
            return userCommon + "\\Locations.json";
        }
    }
}
