using System.Collections.Generic;
using System.IO;
using System.Windows.Input;

using DataApp.Shared.WPFGUI.Helper;

using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.Command.Helper;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Commands
{
    public static class GestureMacros
    {
        #region Methods
        /// <summary>
        /// Called to load specific gestures from file to their related commands.
        /// </summary>
        /// <param name="gesturesPath">The path to the gestures file.</param>
        public static void LoadGestures(string gesturesPath)
        {
            // Any error while reading or applying the file is ignored, leaving the existing
            // gestures in place.
            try
            {
                // Don't process if we dont have a valid file to process.
                if (string.IsNullOrEmpty(gesturesPath))
                {
                    return;
                }

                // Don't process if we dont have a valid file path.
                if (!File.Exists(gesturesPath))
                {
                    return;
                }

                // Process the file data to the associated commands.
                GestureItemSet.ToCommands(GestureItemSet.FromFile(gesturesPath), ListCommands());
            }
            catch
            {
            }
        }
        /// <summary>
        /// Called to list all specific commands and gestures for this application.
        /// </summary>
        /// <returns>A list of all commands.</returns>
        public static IList<RoutedCommand> ListCommands()
        {
            // App-wide commands come before the table editor commands.
            List<RoutedCommand> commands = new List<RoutedCommand>();
            commands.AddRange(LocalCommandHelper.ListAppCommands());
            commands.AddRange(CommandHelper.GetCommands(typeof(WindowEditCommands)));
            return commands;
        }
        #endregion
    }
}
