/*
 * Extension methods that build the paths of per-user JSON settings files inside a Common folder
 * under the app's user data path. The methods that take the environment create that folder on
 * every call before returning, so callers can write to the path straight away. The update-path
 * methods only append a file name to a root path they are given and touch no disk. Parts are
 * joined with backslashes by string concatenation.
 */
using WelmeLio.ApplicationCore.Boot.Interfaces;
using System.IO;

namespace DataApp.Shared.Engine.Constant
{
    public static class FilePath
    {
        public const string UserCommon = "Common"; // Makes Common directory within user directory

        public static string Root_GetPath(this IAppEnvironmentService appEnvironment)
        {
            // For a user data path U this yields U\Common, and CreateDirectory does nothing when
            // the folder already exists.
            string dir = appEnvironment.UserDataPath + @"\" + UserCommon;
            Directory.CreateDirectory(dir);
            return dir;
        }

        public static string Profiles_GetPath(this IAppEnvironmentService appEnvironment)
        {
            string dir = appEnvironment.UserDataPath + @"\" + UserCommon;
            Directory.CreateDirectory(dir);
            return dir + @"\" + "Profiles.json";
        }

        /// <summary>
        /// rootPath is used as a folder as given, so the result is rootPath\Profiles_update.json.
        /// </summary>
        public static string Profiles_GetUpdatePath(this string rootPath)
        {
            return rootPath + @"\" + "Profiles_update.json";
        }

        public static string Gestures_GetPath(this IAppEnvironmentService appEnvironment)
        {
            string dir = appEnvironment.UserDataPath + @"\" + UserCommon;
            Directory.CreateDirectory(dir);
            return dir + @"\" + "Gestures.json";
        }

        public static string Gestures_GetUpdatePath(this string rootPath)
        {
            return rootPath + @"\" + "Gestures_update.json";
        }

        public static string Gestures_CleanerCommands(this IAppEnvironmentService appEnvironment)
        {
            string dir = appEnvironment.UserDataPath + @"\" + UserCommon;
            Directory.CreateDirectory(dir);
            return dir + @"\" + "CleanerCommands.json";
        }

        public static string Location_GetPath(this IAppEnvironmentService appEnvironment)
        {
            string dir = appEnvironment.UserDataPath + @"\" + UserCommon;
            Directory.CreateDirectory(dir);
            return dir + @"\" + "Locations.json";
        }
    }
}
