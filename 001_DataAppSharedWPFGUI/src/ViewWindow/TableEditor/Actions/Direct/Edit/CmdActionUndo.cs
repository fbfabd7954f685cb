/*
 * Undo command for the table editor: it steps the document's undo stack back once and takes over
 * the refresh flags of the action being undone.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Edit
{
  public class CmdActionUndo : CmdActionBase
  {
    public CmdActionUndo(
      ActionContext context)
    {
      // RefreshFlags are read at construction, while UndoAction still returns the action that
      // Execute will undo.
      ApplyActionSettings(context);
    }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (!CanExecute(context, objParams))
      {
        return null;
      }

      // Execute returns null in every case, so the undo produces no capture of its own.
      context.Document.UndoBroker.UndoStack.Undo();

      return null;
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
      // No null checks: context, Document and UndoBroker must all be set.
      if (context.Document.UndoBroker.UndoStack.CanUndo())
      {
        return true;
      }

      return false;
    }

    void ApplyActionSettings(ActionContext context)
    {
      if (context.Document.UndoBroker.UndoStack.UndoAction() is ActionCapture capture)
      {
        RefreshFlags = capture.RefreshFlags;
      }
    }
  }
}
