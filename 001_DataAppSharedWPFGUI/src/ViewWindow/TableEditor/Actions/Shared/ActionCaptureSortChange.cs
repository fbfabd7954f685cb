/*
 * Undo entry for a sort. It stores the row order index and the RowSort state from before the sort.
 * Undo snapshots the view's current sort and row order as redo state, then restores the stored
 * pair with ApplyRowOrder. Redo mirrors this with the two pairs swapped. The snapshot must be
 * taken before ApplyRowOrder; otherwise it would record the order just restored.
 */
using WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.Text.Extensions;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared
{
    public class ActionCaptureSortChange : ActionCapture
    {
        #region Variables

        /// <summary>
        /// The undo and redo pairs alternate: exactly one pair is in use after each Undo or Redo,
        /// and the other index is null.
        /// </summary>
        private IDIndexStatic64<Row> _indexUndo;
        private RowSort _rsUndo;

        private IDIndexStatic64<Row> _indexRedo;
        private RowSort _rsRedo;

        #endregion

        //== PUBLIC

        #region Construction

        public ActionCaptureSortChange(ICommandAction command, ActionContext context, IDIndexStatic64<Row> indexUndo, RowSort rsUndo) : base(command, context, null)
        {
            this._indexUndo = indexUndo;
            this._rsUndo = rsUndo;
        }

        #endregion

        #region Methods

        public override bool HasChanges()
        {
            // Counts the stored undo index, so it must be called while that index is set, before
            // the first Undo.
            return this._indexUndo.Count > 0;
        }

        public override void Undo()
        {
            if (this._indexUndo != null)
            {
                View v = ResolveView();
                if (v != null)
                {
                    // The sort is cloned so the stored state is an object separate from the view's
                    // live Sort.
                    this._rsRedo = v.Rows.Sort.Clone();
                    this._indexRedo = v.Rows.GetRowOrder();

                    v.Rows.ApplyRowOrder(this._indexUndo, this._rsUndo);
                    this._indexUndo = null;
                }
            }

            base.Undo();
        }

        public override void Redo()
        {
            if (this._indexRedo != null)
            {
                View v = ResolveView();
                if (v != null)
                {
                    this._rsUndo = v.Rows.Sort.Clone();
                    this._indexUndo = v.Rows.GetRowOrder();

                    v.Rows.ApplyRowOrder(this._indexRedo, this._rsRedo);
                    this._indexRedo = null;
                }
            }

            base.Redo();
        }

        #endregion
    }
}
