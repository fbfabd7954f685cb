using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface
{
    /// <summary>
    /// Command Action API defines how a Table Viewer must operate to support Command Manager
    /// </summary>
    public interface IPresenter
    {
        /// <summary>
        /// Get or Set current selection in the editor.
        /// </summary>
        CellSelection Selection { get; set; }

        /// <summary>
        /// Mark a count of columns from and including zero based column index.
        /// </summary>
        void SelectColumns(int column, int count);

        /// <summary>
        /// Mark a count of rows from and including zero based row index.
        /// </summary>
        void SelectRows(int row, int count);

        /// <summary>
        /// Select a range of cells defined by cell rect.
        /// </summary>
        void SelectCells(CellRect cellRect);

        /// <summary>
        /// Clear or Select all cells in current view.
        /// </summary>
        void SelectAll(bool select);

        /// <summary>Cycle View to new Font size.</summary>
        void SetFontSize(double newFontSize);

        /// <summary> Get View Font Size </summary>
        double GetFontSize();

        /// <summary>Visual cursor and caret moved to column no editing.</summary>
        void GotoColumn(int column);

        /// <summary>Visual cursor and caret moved to row no editing.</summary>
        void GotoRow(int row);

        /// <summary>Visual cursor and caret moved to cell no editing.</summary>
        void GotoCell(Cell cell);

        /// <summary>Perform auto size on width of all columns.</summary>
        void AutoSizeAll(bool allColumns);

        /// <summary>Ask Control to redraw.</summary>
        void RedrawAll();

        /// <summary>Process Command Action.</summary>
        void ProcessCommandAction(ICommandAction action, object p);
    }
}
