/*
 * Abstract base for table editor commands. It keeps a RefreshFlags bit set that tells the caller
 * what to refresh after Execute, plus an optional ResultMessage. Derived classes implement Execute
 * to return an ActionCapture for undo, or null when nothing is recorded. StructureChange,
 * RefreshClipboard and RefreshConfiguration each read a single bit. Their protected setters only
 * OR that bit in, whatever value is assigned, so none of them can clear a bit. Only the
 * RefreshFlags setter replaces the whole set.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared
{
    public abstract class CmdActionBase : ICommandAction
    {
        #region Variables

        /// <summary>
        /// Starts at the enum's zero value, with no bits set, until a constructor or Execute sets
        /// bits.
        /// </summary>
        private RefreshFlags _refreshFlags;

        #endregion

        //== PUBLIC

        #region Construction

        public CmdActionBase()
        {
            this.ResultMessage = null;
        }

        #endregion

        #region Execution

        /// <summary>
        /// Returns the undo entry for the edit, or null when the action changed nothing that needs
        /// undoing or could not run.
        /// </summary>
        public abstract ActionCapture Execute(ActionContext context, object objParams);

        #endregion

        #region Properties

        public bool StructureChange
        {
            get
            {
                return this._refreshFlags.HasFlag(RefreshFlags.StructureChange);
            }

            protected set
            {
                // Assigning false still sets the bit; the value is ignored.
                this._refreshFlags = this._refreshFlags | RefreshFlags.StructureChange;
            }
        }

        public bool RefreshClipboard
        {
            get
            {
                return this._refreshFlags.HasFlag(RefreshFlags.RefreshClipboard);
            }

            protected set
            {
                this._refreshFlags = this._refreshFlags | RefreshFlags.RefreshClipboard;
            }
        }

        public bool RefreshConfiguration
        {
            get
            {
                return this._refreshFlags.HasFlag(RefreshFlags.RefreshConfiguration);
            }

            protected set
            {
                this._refreshFlags = this._refreshFlags | RefreshFlags.RefreshConfiguration;
            }
        }

        public RefreshFlags RefreshFlags
        {
            get
            {
                return this._refreshFlags;
            }

            // Replaces every bit at once, as the redo command does when copying flags from an
            // earlier capture.
            protected set
            {
                this._refreshFlags = value;
            }
        }

        /// <summary>
        /// Null until a derived class sets it.
        /// </summary>
        public string ResultMessage { get; protected set;}

        #endregion
    }
}
