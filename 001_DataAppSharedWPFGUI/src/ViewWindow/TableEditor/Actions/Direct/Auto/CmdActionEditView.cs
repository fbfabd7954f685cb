/*
 * Writes one string into every cell inside the current selection bounds and wraps the write in a
 * source capture, so the change comes back as an undoable grid change.
 */
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Auto
{
  public class CmdActionEditView : CmdActionBase
  {
    public CmdActionEditView()
    {

    }


    /// <summary>
    /// Value written by the last Execute; it is also the fallback when no parameter is passed.
    /// </summary>
    public string UpdateValue { get; set; }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      var dataView = context.Document.DataView;
      CellSelection selection = context.Presenter.Selection;
      CellIteratorSource iterator = new CellIteratorSource(dataView, selection.Bounds);

      // A string parameter replaces UpdateValue; otherwise the previous value is written again.
      UpdateValue = objParams.GetParameter<string>(UpdateValue);

      // Changes made between BeginCapture and EndCapture form the record handed to
      // ActionCaptureGridChange.
      dataView.Source.BeginCapture();

      dataView.SetValue(iterator, UpdateValue);

      return new ActionCaptureGridChange(this, context, selection, dataView.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
      // Only the presence of a data view is checked; an empty selection is not refused here.
      if (context?.Document?.DataView == null)
      {
        return false;
      }

      return true;
    }
  }
}
