/*
 * Reads saved keyboard gestures from a file and applies them to the commands that can be rebound.
 * LoadGestures loads a GestureItemSet from the path and hands it the list built by ListCommands.
 */
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.WPFGUI.Command.Helper;

using System.Collections.Generic;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.Helper;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Commands
{
    public static class GestureMacros
    {
        public static void LoadGestures(string gesturesPath)
        {
            // Any exception from reading or applying the gestures is swallowed, so a bad file
            // never propagates an error to the caller.
            try
            {
                // A null, empty or nonexistent path is a silent no-op and leaves the current
                // gestures unchanged.
                if (string.IsNullOrEmpty(gesturesPath))
                {
                    return;
                }

                if (!System.IO.File.Exists(gesturesPath))
                {
                    return;
                }
                // Get Data

                GestureItemSet gesturesFrom = GestureItemSet.FromFile(gesturesPath);

                // Apply Set to Commands


                gesturesFrom.ToCommands(ListCommands());
            }
            catch
            {

            }
        }


        /// <summary>
        /// Returns the commands that can be rebound: the application commands followed by the table
        /// viewer's commands.
        /// </summary>
        public static IList<RoutedCommand> ListCommands()
        {

            List<RoutedCommand> commandLists = new List<RoutedCommand>();
            commandLists.AddRange(LocalCommandHelper.ListAppCommands());
            // The viewer's own commands come from passing the WindowViewCommands type to
            // CommandHelper.GetCommands.
            commandLists.AddRange(CommandHelper.GetCommands(typeof(WindowViewCommands)));

            return commandLists;
        }
    }
}
