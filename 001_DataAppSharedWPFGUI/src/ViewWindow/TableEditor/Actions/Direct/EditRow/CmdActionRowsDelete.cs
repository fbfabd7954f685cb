/*
 * Deletes the rows covered by the selection bounds inside a source capture. It then selects a
 * single row at the position where the deleted block started.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.EditRow
{
  public class CmdActionRowsDelete : CmdActionBase
  {
    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (!CanExecute(context, objParams))
      {
        return null;
      }

      var dataView = context.Document.DataView;
      CellSelection selection = context.Presenter.Selection;
      CellIteratorSource iterator = new CellIteratorSource(dataView, selection.Bounds);

      dataView.Source.BeginCapture();

      // Taken before deleting: after rows 5 to 8 go, row 5 holds the first row that followed them.
      int selRowIndex = selection.Bounds.TopRow;

      dataView.RowsDelete(iterator);

      context.Presenter.SelectRows(selRowIndex, 1);

      return new ActionCaptureGridChange(this, context, selection, dataView.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
      // Row selections are accepted before the column test, so one that IsRows reports passes even
      // if IsColumns would also be true.
      if (context.Presenter.Selection.IsRows())
        return true;

      // Apart from row selections, empty and column selections are refused; any other cell
      // selection is allowed.
      if (context.Presenter.Selection.IsEmpty() || context.Presenter.Selection.IsColumns())
        return false;

      return true;
    }

  }
}
