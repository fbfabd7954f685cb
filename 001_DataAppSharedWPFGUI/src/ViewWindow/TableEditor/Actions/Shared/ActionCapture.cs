using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;

using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared
{
    /// <summary>
    /// Base for undoable table actions; property undo steps run first on undo and on redo, before
    /// subclass work that calls the base.
    /// </summary>
    public abstract class ActionCapture : IActionUndo
    {
        #region Fields
        // The action refresh flags.
        private RefreshFlags _refreshFlags;

        // The reference to the document.
        private readonly IDocument _document;

        // Optional selection to use.
        private CellSelection _cellSelection;

        // Property based undo command actions.
        private SimpleUndoList _undoProperyList;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructs an instance of the ActionCapture class.
        /// </summary>
        /// <param name="command">The command underlying this action.</param>
        /// <param name="context">The context for the action.</param>
        /// <param name="cellSelection">Optional selection to override the view selection when constructing the Table.</param>
        protected ActionCapture(ICommandAction command, ActionContext context, CellSelection cellSelection)
        {
            // The refresh flags are taken from the command when the action is built and never
            // change afterwards.
            _refreshFlags = command.RefreshFlags;
            _document = context.Document;
            _cellSelection = cellSelection;
        }
        #endregion
        #region IActionUndo
        /// <summary>
        /// Gets the actions refresh flags.
        /// </summary>
        public RefreshFlags RefreshFlags => _refreshFlags;
        /// <summary>
        /// Gets a undo list to be called before the data list.
        /// </summary>
        public SimpleUndoList ProperyUndoList
        {
            get
            {
                // Created on first access, so actions that record no property changes allocate no
                // list.
                if (_undoProperyList == null)
                {
                    _undoProperyList = new SimpleUndoList();
                }

                return _undoProperyList;
            }
        }
        /// <summary>
        /// Pushes the Undo command actions.
        /// </summary>
        public virtual void Undo()
        {
            // Skipped when no property changes were recorded.
            if (_undoProperyList != null)
            {
                _undoProperyList.Undo();
            }
        }
        /// <summary>
        /// Pushes the Redo command actions.
        /// </summary>
        public virtual void Redo()
        {
            if (_undoProperyList != null)
            {
                _undoProperyList.Redo();
            }
        }
        /// <summary>
        /// Called to request if the action changed the state of the system.
        /// </summary>
        public abstract bool HasChanges();
        #endregion
        #region Methods
        /// <summary>
        /// Called to swap out the selection if access to the internal value is required.
        /// </summary>
        /// <param name="cellSelection">The new selection to use with the command.</param>
        /// <returns>The currently cached selection value.</returns>
        public CellSelection SwapSelection(CellSelection cellSelection)
        {
            // Without a cached selection the argument is ignored, so a selection cannot be added
            // later through this method.
            if (_cellSelection == null)
            {
                return null;
            }

            CellSelection csReturn = _cellSelection;
            _cellSelection = cellSelection;
            return csReturn;
        }
        #endregion

        /// <summary>
        /// Called to resolve the primary table.
        /// </summary>
        /// <returns>The document's data view, or null if there is no document.</returns>
        protected View ResolveView()
        {
            // Resolved on every call, so the action acts on the view the document holds at that
            // moment, not the one present when the action was built.
            return _document?.DataView;
        }
    }
}
