/*
 * Undo entry for cell edits recorded between BeginCapture and EndCapture on a view's source. It
 * holds one IEditCapture at a time. Undo reverses the held capture and keeps the returned reverse
 * capture for Redo, and Redo does the same in the other direction. Each step clears the capture it
 * used, so a second Undo without a Redo leaves the grid unchanged and only calls the base class.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.Text.Extensions;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared
{
    public class ActionCaptureGridChange : ActionCapture
    {
        #region Variables

        private IEditCapture _undoCapture;
        private IEditCapture _redoCapture;

        #endregion

        //== PUBLIC

        #region Construction

        public ActionCaptureGridChange(ICommandAction command, ActionContext context, IEditCapture undoCapture) : base(command, context, null)
        {
            this._undoCapture = undoCapture;
        }

        /// <summary>
        /// The selection passed here is the one from before the edit, as supplied by the delete and
        /// paste actions.
        /// </summary>
        public ActionCaptureGridChange(ICommandAction command, ActionContext context, CellSelection cellSelection, IEditCapture undoCapture) : base(command, context, cellSelection)
        {
            this._undoCapture = undoCapture;
        }

        #endregion

        #region Methods

        public override bool HasChanges()
        {
            // Precondition: the undo capture must be set, which holds before the first Undo and
            // after each Redo.
            return this._undoCapture.ChangeCount > 0;
        }

        public override void Undo()
        {
            if (this._undoCapture != null)
            {
                // The capture ReverseChanges returns is the one that undoes this reversal, so it
                // becomes the redo state.
                this._redoCapture = this._undoCapture.ReverseChanges();
                this._undoCapture = null;
            }

            base.Undo();
        }

        public override void Redo()
        {
            if (this._redoCapture != null)
            {
                this._undoCapture = this._redoCapture.ReverseChanges();
                this._redoCapture = null;
            }

            base.Redo();
        }

        #endregion
    }
}
