/*
 * Deletes every row of the view in one undoable step without changing the selection itself.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.EditRow
{
  public class CmdActionRowsDeleteAll : CmdActionBase
  {
    public CmdActionRowsDeleteAll()
    {
      StructureChange = true;
    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (!CanExecute(context, objParams))
      {
        return null;
      }

      var dataView = context.Document.DataView;
      CellSelection selection = context.Presenter.Selection;
      // Built without bounds, unlike the selection-based commands, so the iterator covers the
      // whole view.
      CellIteratorSource iterator = new CellIteratorSource(dataView);

      dataView.Source.BeginCapture();

      dataView.RowsDelete(iterator);


      // The selection is passed only for the capture; the deletion does not use it.
      return new ActionCaptureGridChange(this, context, selection, dataView.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
      // An empty view disables the command.
      return context.Document.DataView.Rows.Count > 0;
    }
  }
}
