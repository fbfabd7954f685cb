using WelmeLio.Core.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Commands
{
    /// <summary>
    /// Static routed commands for the table editor, picked up by reflection in GestureMacros so
    /// they can take gestures loaded from a file.
    /// </summary>
    public static class WindowEditCommands
    {
        #region Fields
        /// <summary>
        /// Gets a command to add a row above the selected row.
        /// </summary>
        public static RoutedRPSCommand RowsAddAbove = new RoutedRPSCommand("Rows Add Above", typeof(WindowEditCommands))
        {
            ImageResource = "table-row-add_2",
            HelpText = "Add a new Row above the selected Row."
        };
        /// <summary>
        /// Gets a command to add a row below the selected row.
        /// </summary>
        public static RoutedRPSCommand RowsAddBelow = new RoutedRPSCommand("Rows Add Below", typeof(WindowEditCommands))
        {
            ImageResource = "table-row-add",
            HelpText = "Add a new Row below the selected Row."
        };
        /// <summary>
        /// Gets a command to add a row at the end of the table.
        /// </summary>
        public static RoutedRPSCommand RowsAddAppend = new RoutedRPSCommand("Rows Add Append", typeof(WindowEditCommands))
        {
            ImageResource = "table-row-arrow-down-2",
            HelpText = "Add a new Row to the end of the Table."
        };
        /// <summary>
        /// Gets a command to duplicate the selected rows above their current locations.
        /// </summary>
        public static RoutedRPSCommand RowsDuplicateAbove = new RoutedRPSCommand("Rows Duplicate Above", typeof(WindowEditCommands))
        {
            ImageResource = "table-row-documents_2",
            HelpText = "Duplicate the selected Rows above their current position."
        };
        /// <summary>
        /// Gets a command to duplicate the selected rows below their current locations.
        /// </summary>
        public static RoutedRPSCommand RowsDuplicateBelow = new RoutedRPSCommand("Rows Duplicate Below", typeof(WindowEditCommands))
        {
            ImageResource = "table-row-documents",
            HelpText = "Duplicate the selected Rows below their current position."
        };
        /// <summary>
        /// Gets the command to delete the selected rows.
        /// </summary>
        public static RoutedRPSCommand RowsDelete = new RoutedRPSCommand("Rows Delete", typeof(WindowEditCommands))
        {
            ImageResource = "table-row-delete",
            HelpText = "Delete the selected Rows."
        };
        /// <summary>
        /// Gets the command ask sort the selected columns.
        /// </summary>
        public static RoutedRPSCommand SortRows = new RoutedRPSCommand("Rows Sort", typeof(WindowEditCommands))
        {
            ImageResource = "sort-custom_2",
            HelpText = "Sort the Table by the selected Columns."
        };
        /// <summary>
        /// Gets the command to delete all empty rows.
        /// </summary>
        public static RoutedRPSCommand RowsDeleteEmpty = new RoutedRPSCommand("Rows Delete Empty", typeof(WindowEditCommands))
        {
            ImageResource = "table-row_2",
            HelpText = "Remove all empty Rows from the Table."
        };
        /// <summary>
        /// Gets the command to remove duplicate rows.
        /// </summary>
        public static RoutedRPSCommand DeleteDuplicateRows = new RoutedRPSCommand("Rows Delete Duplicate", typeof(WindowEditCommands))
        {
            ImageResource = "remove-duplicates-cancel-2",
            HelpText = "Remove all duplicate Rows from the Table."
        };
        /// <summary>
        /// Gets the command to remove all rows.
        /// </summary>
        public static RoutedRPSCommand RowsDeleteAll = new RoutedRPSCommand("Rows Delete All", typeof(WindowEditCommands))
        {
            ImageResource = "table-row-close-window-filled",
            HelpText = "Remove all Rows from the Table."
        };
        /// <summary>
        /// Gets the command to paste and insert into the current document.
        /// </summary>
        public static RoutedRPSCommand PasteInsert = new RoutedRPSCommand("Paste Insert", typeof(WindowEditCommands))
        {
            ImageResource = "clipboard-arrow-left-2",
            HelpText = "Paste the contents of the clipboard into the Document at the current position in the Document."
        };
        /// <summary>
        /// Gets the command to paste onto the end of the current document.
        /// </summary>
        public static RoutedRPSCommand PasteAppend = new RoutedRPSCommand("Paste Append", typeof(WindowEditCommands))
        {
            ImageResource = "clipboard-arrow-down-2",
            HelpText = "Paste the contents of the clipboard into the Document at the end of the Document."
        };
        /// <summary>
        /// Gets the command to paste onto the current document but don't overwrite if the source is empty.
        /// </summary>
        public static RoutedRPSCommand PasteTransparent = new RoutedRPSCommand("Paste Transparent", typeof(WindowEditCommands))
        {
            ImageResource = "clipboard-cleanup",
            HelpText = "Paste the contents of the clipboard into the Document but don't overwrite if the source is empty."
        };
        /// <summary>
        /// Gets the command to increment the zoom level.
        /// </summary>
        public static RoutedRPSCommand ZoomIn = new RoutedRPSCommand("Zoom In", typeof(WindowEditCommands))
        { 
            ImageResource = "zoom-in", HelpText = string.Empty 
        };
        /// <summary>
        /// Gets the command to decrement the zoom level.
        /// </summary>
        public static RoutedRPSCommand ZoomOut = new RoutedRPSCommand("Zoom Out", typeof(WindowEditCommands))
        { 
            ImageResource = "zoom-out", HelpText = string.Empty 
        };
        /// <summary>
        /// Gets the command to reset the zoom level.
        /// </summary>
        public static RoutedRPSCommand ZoomReset = new RoutedRPSCommand("Zoom Reset", typeof(WindowEditCommands))
        { 
            ImageResource = "zoom-cancel", HelpText = string.Empty 
        };
        /// <summary>
        /// Gets the command to perform a auto size of column width operation.
        /// </summary>
        public static RoutedRPSCommand AutoSizeColumnWidth = new RoutedRPSCommand("Auto Size Column Width", typeof(WindowEditCommands))
        { 
            ImageResource = "cell-size-width", HelpText = string.Empty 
        };
        /// <summary>
        /// Gets the command to perform a select all operation.
        /// </summary>
        public static RoutedRPSCommand SelectAll = new RoutedRPSCommand("Select All", typeof(WindowEditCommands))
        {
            ImageResource = "select-all",
            HelpText = "Select the entire contents of the Document."
        };
        /// <summary>
        /// Gets the command to perform a select none operation.
        /// </summary>
        public static RoutedRPSCommand SelectNone = new RoutedRPSCommand("Select None", typeof(WindowEditCommands))
        {
            ImageResource = "select-none",
            HelpText = "Clear the Documents current selection."
        };
        #endregion
    }
}
