/*
 * Declares the table viewer's routed commands as static fields and creates them in the static
 * constructor. Each command gets a display name, WindowViewCommands as its owner type, an image
 * resource key and a help text. GestureMacros.ListCommands passes this type to
 * CommandHelper.GetCommands when it builds the list of commands whose gestures can be rebound.
 */
using WelmeLio.Core.WPFGUI.Command.Model;


namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Commands
{
    public static class WindowViewCommands
    {
        /// <summary>
        /// The fields are public and writable, and each one is assigned exactly once in the static
        /// constructor below.
        /// </summary>
        public static RoutedRPSCommand CopyAll;
        public static RoutedRPSCommand CopyHTML;
        public static RoutedRPSCommand CopyHTMLAll;
        public static RoutedRPSCommand AutoSizeColumnWidth;
        public static RoutedRPSCommand ZoomIn;
        public static RoutedRPSCommand ZoomOut;
        public static RoutedRPSCommand ZoomReset;
        public static RoutedRPSCommand SelectAll;
        public static RoutedRPSCommand SelectNone;

        public static RoutedRPSCommand SortRows;
        /// <summary>
        /// The runtime runs this constructor before any static field is first read, so every
        /// command exists before handlers or bindings use it.
        /// </summary>
        static WindowViewCommands()
        {
            // The first argument is the display name; the second names this class as the command's
            // owner type.
            CopyAll = new RoutedRPSCommand("Copy All", typeof(WindowViewCommands));
            CopyAll.ImageResource = "clipboard-copy";
            CopyAll.HelpText = "Copy the current selection to the clipboard in All format.";

            CopyHTML = new RoutedRPSCommand("Copy HTML", typeof(WindowViewCommands));
            CopyHTML.ImageResource = "clipboard-copy-blank-format-html";
            CopyHTML.HelpText = "Copy the current selection to the clipboard in HTML format.";

            CopyHTMLAll = new RoutedRPSCommand("Copy All HTML", typeof(WindowViewCommands));
            CopyHTMLAll.ImageResource = "clipboard-copy-blank-format-html";
            CopyHTMLAll.HelpText = "Copy the current selection to the clipboard in AllHTML format.";


            // The zoom and auto-size commands get an empty help text rather than null.
            ZoomIn = new RoutedRPSCommand("Zoom In", typeof(WindowViewCommands));
            ZoomIn.ImageResource = "zoom-in";
            ZoomIn.HelpText = string.Empty;

            ZoomOut = new RoutedRPSCommand("Zoom Out", typeof(WindowViewCommands));
            ZoomOut.ImageResource = "zoom-out";
            ZoomOut.HelpText = string.Empty;

            ZoomReset = new RoutedRPSCommand("Zoom Reset", typeof(WindowViewCommands));
            ZoomReset.ImageResource = "zoom-cancel";
            ZoomReset.HelpText = string.Empty;

            AutoSizeColumnWidth = new RoutedRPSCommand("Auto Size Column Width", typeof(WindowViewCommands));
            AutoSizeColumnWidth.ImageResource = "cell-size-width";
            AutoSizeColumnWidth.HelpText = string.Empty;

            SelectAll = new RoutedRPSCommand("Select All", typeof(WindowViewCommands));
            SelectAll.ImageResource = "select-all";
            SelectAll.HelpText = "Select the entire contents of the Document.";

            SelectNone = new RoutedRPSCommand("Select None", typeof(WindowViewCommands));
            SelectNone.ImageResource = "select-none";
            SelectNone.HelpText = "Clear the Documents current selection.";

            // SortRows is displayed as "Rows Sort", so its field name and display name differ.
            SortRows = new RoutedRPSCommand("Rows Sort", typeof(WindowViewCommands));
            SortRows.ImageResource = "sort-custom_2";
            SortRows.HelpText = "Sort the Table by the selected Columns.";



        }


    }
}
