/*
 * Sorts the document's view rows by the columns covered by the current grid selection. Execute
 * builds a new sort from an empty one and adds each column the cell iterator yields over the
 * selection bounds, all with one shared direction. It then installs the sort on the view's rows
 * and applies it. CanExecute turns the action down for empty selections and for whole-row
 * selections.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.GridView
{
    public class CmdActionRowsSort : CmdActionBase
    {
        public CmdActionRowsSort():base()
        {

        }

        public override void Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams)) { return; }
            var view = context.Document.DataView;

            var selection = context.Presenter.Selection;


            var iterator = new CellIteratorSource(view, selection.Bounds);

            // Starting from RowSort.Empty means any earlier sort keys on the view are discarded,
            // not extended.
            var editSort = new RowSortEditable(RowSort.Empty);
            // Every key added below gets this same direction; Ascending is the fallback value
            // passed to GetParameter.
            var direction = objParams.GetParameter(SortDirection.Ascending);


            foreach (var column in iterator.Columns())
            {
                editSort.AddBottom(column, direction);
            }
            // The editable sort is only a builder; a new RowSort is made from it and replaces the
            // view's sort in one assignment.
            view.Rows.Sort = new RowSort(editSort);
            view.Rows.ApplySort(false);

        }


        public static bool CanExecute(ActionContext context, object objParams)
        {
            // No Selection, Nothing single row
            if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsRows())
            {
                return false;
            }
            return true;
        }
    }
}
