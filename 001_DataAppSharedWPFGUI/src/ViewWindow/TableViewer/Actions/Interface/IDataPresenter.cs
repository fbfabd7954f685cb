/*
 * Has the same member list as the table editor's presenter contract. ProcessCommandAction,
 * however, takes the viewer's ICommandAction, so editor actions cannot be passed to it. A viewer
 * presenter is not interchangeable with an editor one.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface
{
    public interface IDataPresenter
    {
        CellSelection Selection { get; set; }
        void SelectColumns(int column, int count);
        void SelectRows(int row, int count);
        void SelectCells(CellRect cellRect);

        void SelectAll(bool select);

        void SetFontSize(double newFontSize);
        double GetFontSize();


        void GotoColumn(int column);
        void GotoRow(int row);
        void GotoCell(Cell cell);

        void AutoSizeAll(bool allColumns);
        void RedrawAll();

        void ProcessCommandAction(ICommandAction action, object p);
    }
}
