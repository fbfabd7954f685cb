/*
 * Acts only on the presenter's selection and never on the document's view. Because CanExecute is
 * unconditionally true, the guard in Execute never stops it.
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
    /// <summary>
    /// Selects all cells. The optional bool parameter, false by default, says whether all cells are
    /// selected (true) or the selection is cleared (false). It creates no undo entry.
    /// </summary>
    public class CmdActionSelect : CmdActionBase
    {
        #region Construction

        public CmdActionSelect()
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

            // With no bool in objParams, false is used, so a bare call clears the selection.
            bool select = objParams.GetParameter(false);
            context.Presenter.SelectAll(select);
            return null;
        }

        /// <summary>
        /// No context state is consulted, so the command stays enabled even on an empty grid.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            return true;
        }

        #endregion
    }
}
