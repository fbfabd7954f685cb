/*
 * Defines four shared routed UI commands for a new, open, save and save-as cleaner action. The
 * static constructor builds each one once, with two strings and this class as its owner type.
 */
using DataApp.Shared.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Commands
{
    public static class CleanerCommands
    {
        /// <summary>
        /// Assigned in the static constructor, which runs before any of these fields is first
        /// accessed, so outside code reads the built commands.
        /// </summary>
        public static RoutedUICommandEx CleanerNew;
        public static RoutedUICommandEx CleanerOpen;
        public static RoutedUICommandEx CleanerSave;
        public static RoutedUICommandEx CleanerSaveAs;


        /// <summary>
        /// Static Constructor
        /// </summary>
        static CleanerCommands()
        {
            CleanerNew = new RoutedUICommandEx(
                "CleanerNew",
                "New Cleaner",
                typeof(CleanerCommands));
            CleanerOpen = new RoutedUICommandEx(
                "CleanerOpen",
                "Open Cleaner",
                typeof(CleanerCommands));
            CleanerSave = new RoutedUICommandEx(
                "CleanerSave",
                "Save Cleaner",
                typeof(CleanerCommands));
            CleanerSaveAs = new RoutedUICommandEx(
                "CleanerSaveAs",
                "Save Cleaner As",
                typeof(CleanerCommands));
        }
    }
}
