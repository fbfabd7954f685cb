/*
 * Asks the presenter to auto-size every column and reports a structural change through its refresh
 * flags. CanExecute always returns true. Execute returns null, so the resize creates no undo
 * entry.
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

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.GridView
{
    public class CmdActionAutoSizeColumnWidth : CmdActionBase
    {
        #region Construction

        public CmdActionAutoSizeColumnWidth()
        {
            // Sets only the StructureChange bit of RefreshFlags, telling the caller to refresh for
            // a structural change even though no undo capture is produced.
            this.StructureChange = true;
        }

        #endregion

        #region Execution

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            // The change goes straight to the presenter; the document data is not touched.
            context.Presenter.AutoSizeAll(true);
            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            return true;
        }

        #endregion

        #region Methods

        #endregion
    }
}
