/*
 * Undo entry for moving a block of rows by a row offset. Undo resolves the view and moves the
 * stored block by the negated offset. For example, a block moved down 3 rows moves back up 3. The
 * BlockRef returned by MoveBlock is then kept for Redo, which moves it by the original offset. If
 * the view cannot be resolved, the references are left in place and nothing moves.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.Text.Extensions;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared
{
    public class ActionCaptureRowMove : ActionCapture
    {
        #region Variables

        private int _intOffset;
        private BlockRef _blockRefUndo;
        private BlockRef _blockRefRedo;

        #endregion

        //== PUBLIC

        #region Construction

        public ActionCaptureRowMove(ICommandAction command, ActionContext context, int intOffset, BlockRef blockRefUndo) : base(command, context, null)
        {
            this._intOffset = intOffset;
            this._blockRefUndo = blockRefUndo;
        }

        #endregion

        #region Methods

        public override bool HasChanges()
        {
            // A zero offset or an empty block counts as no change. Precondition: the undo block
            // reference is set, which holds before the first Undo.
            return this._intOffset != 0 && this._blockRefUndo.Count > 0;
        }

        public override void Undo()
        {
            if (this._blockRefUndo != null)
            {
                View v = ResolveView();
                if (v != null)
                {
                    // MoveBlock returns the reference to the block at its new position. That
                    // reference is what a later Redo has to move.
                    this._blockRefRedo = v.Rows.MoveBlock(this._blockRefUndo, this._intOffset * -1);
                    this._blockRefUndo = null;
                }
            }

            base.Undo();
        }

        public override void Redo()
        {
            if (this._blockRefRedo != null)
            {
                View v = ResolveView();
                if (v != null)
                {
                    this._blockRefUndo = v.Rows.MoveBlock(this._blockRefRedo, this._intOffset);
                    this._blockRefRedo = null;
                }
            }

            base.Redo();
        }

        #endregion
    }
}
