/*
 * Redoes the next entry on the document's undo stack. The constructor copies the refresh flags
 * from the ActionCapture that the stack would redo next. This lets the command report the same
 * refresh needs, such as a structural change, as the action being redone. Execute checks CanRedo,
 * calls Redo on the stack and returns null, so nothing new is pushed onto the stack.
 */
using System.Windows;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Edit
{
    public class CmdActionRedo : CmdActionBase
    {
        #region Construction

        public CmdActionRedo(ActionContext context)
        {
            // The flags describe the redo entry at construction time. If the stack changes before
            // Execute runs, they may describe a different entry.
            ApplyActionSettings(context);
        }

        #endregion

        #region Execution

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            context.Document.UndoBroker.UndoStack.Redo();
            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (context.Document.UndoBroker.UndoStack.CanRedo())
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Methods

        private void ApplyActionSettings(ActionContext context)
        {
            // When the next redo entry is missing or is not an ActionCapture, the flags keep their
            // initial value with no bits set.
            ActionCapture cap = context.Document.UndoBroker.UndoStack.RedoAction() as ActionCapture;

            if (cap != null)
            {
                this.RefreshFlags = cap.RefreshFlags;
            }
        }

        #endregion
    }
}
