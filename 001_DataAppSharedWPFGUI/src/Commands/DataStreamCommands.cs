/*
 * Defines three shared routed UI commands for paste top, paste bottom and duplicate. The static
 * constructor creates each one once, owned by this class.
 */
using DataApp.Shared.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Commands
{
    public static class DataStreamCommands
    {
        /// <summary>
        /// Set by the static constructor, which runs before first access to any field, so callers
        /// get the created commands.
        /// </summary>
        public static RoutedUICommandEx PasteTop;
        public static RoutedUICommandEx PasteBottom;
        public static RoutedUICommandEx Duplicate;

        /// <summary>
        /// Static Constructor
        /// </summary>
        static DataStreamCommands()
        {
            PasteTop = new RoutedUICommandEx(
                "PasteTop",
                "Paste Top",
                typeof(DataStreamCommands));
            PasteBottom = new RoutedUICommandEx(
                "PasteBottom",
                "Paste Bottom",
                typeof(DataStreamCommands));
            Duplicate = new RoutedUICommandEx(
                "Duplicate",
                "Duplicate",
                typeof(DataStreamCommands));
        }
    }


}
