/*
 * A placeholder command that does nothing. CanExecute always returns false, so it is always
 * disabled, and Execute returns null whether or not the check passes.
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

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared
{
    public class CmdActionEmpty : CmdActionBase
    {
        #region Construction

        public CmdActionEmpty()
        {
        }

        #endregion

        #region Execution

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            // Unconditionally false; nothing in the context or parameters is consulted.
            return false;
        }

        #endregion

        #region Methods

        #endregion
    }
}
