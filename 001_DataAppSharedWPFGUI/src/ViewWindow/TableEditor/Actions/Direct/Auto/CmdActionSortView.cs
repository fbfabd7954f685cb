/*
 * Applies one column of the view to its row sort through one of two sort operators and reorders
 * the rows. It returns a capture holding the sort and row order from before the change, so the
 * step can be reverted.
 */
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Auto
{
  public class CmdActionSortView : CmdActionBase
  {
    public CmdActionSortView()
    {

    }


    /// <summary>
    /// Index into the view's columns; an int parameter passed to Execute overrides it.
    /// </summary>
    public int ColumnIndex { get; set; }

    /// <summary>
    /// Picks += over %= when the column is combined with the current sort.
    /// </summary>
    public bool AddColumn { get; set; }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      var dataView = context.Document.DataView;
      ColumnIndex = objParams.GetParameter<int>(ColumnIndex);

      // An index out of range leaves the sort untouched and Execute returns null instead of a
      // capture.
      if (dataView.Columns.IsIndexInRange(ColumnIndex))
      {
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column;
        WelmeLio.Core.Collections.IDCollection.IDIndexStatic64<WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row> rowOrder;
        // The sort is cloned and the row order taken before either changes, so
        // ActionCaptureSortChange holds the state to restore.
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation.RowSort oldsort = dataView.Rows.Sort.Clone();

        rowOrder = dataView.Rows.GetRowOrder();

        column = dataView.Columns[ColumnIndex];
        if (AddColumn)
        {
          dataView.Rows.Sort += column;
        }
        else
        {
          dataView.Rows.Sort %= column;
        }

        dataView.Rows.ApplySort(false);

        return new ActionCaptureSortChange(this, context, rowOrder, oldsort);

      }

      return null;
    }


    public static bool CanExecute(ActionContext context, object objParams)
    {
      // The column index is not checked here; Execute handles a bad index by returning null.
      if (context?.Document?.DataView == null)
      {
        return false;
      }

      return true;
    }
  }
}
