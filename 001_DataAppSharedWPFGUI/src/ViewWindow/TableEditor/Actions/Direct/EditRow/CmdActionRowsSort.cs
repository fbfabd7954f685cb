/*
 * Replaces the view's row sort with one built from the selected columns, all in one direction, and
 * reorders the rows. The previous sort and row order are taken first and returned in an
 * ActionCaptureSortChange, so the sort can be undone.
 */
using WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;

using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.EditRow
{
  public class CmdActionRowsSort : CmdActionBase
  {
    public CmdActionRowsSort()
    {

    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (!CanExecute(context, objParams))
      {
        return null;
      }

      var view = context.Document.DataView;
      CellSelection selection = context.Presenter.Selection;

      var source = new CellIteratorSource(view, selection.Bounds);

      // Starts from an empty sort, so earlier sort keys are dropped rather than extended.
      var sort = new RowSortEditable(RowSort.Empty);
      // Direction comes from the parameter, ascending by default, and applies to every column.
      SortDirection dir = objParams.GetParameter<SortDirection>(SortDirection.Asc);
      IDIndexStatic64<Row> rowOrder;
      RowSort oldsort = view.Rows.Sort.Clone();

      rowOrder = view.Rows.GetRowOrder();

      // Example: columns B to D selected with Desc give three descending keys, added through
      // AddBottom in the order Columns() returns them.
      foreach (var item in source.Columns())
      {
        sort.AddBottom(item, dir);
      }

      view.Rows.Sort = new RowSort(sort);

      view.Rows.ApplySort(false);

      return new ActionCaptureSortChange(this, context, rowOrder, oldsort);
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
      // A sort needs columns, so empty selections and row selections are refused.
      if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsRows())
      {
        return false;
      }

      return true;
    }
  }
}
