/*
 * Cuts the selection by running the inherited copy first and the delete action second. Copying
 * must come first so the clipboard receives the cells before they are removed or blanked. Only the
 * delete step's ActionCapture is returned, so the undo entry covers the removal alone; the
 * clipboard contents are not undone. Each of the two steps runs its own non-empty selection check.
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
    public class CmdActionCutView : CmdActionCopyView
    {
        #region Execution

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            CmdActionDeleteView cda = new CmdActionDeleteView();

            base.Execute(context, objParams);
            // The delete action's capture becomes this command's undo entry. Copy's null return is
            // discarded.
            return cda.Execute(context, objParams);
        }

        /// <summary>
        /// Both tests reduce to the same non-empty selection check, because the delete action's
        /// CanExecute tests exactly that.
        /// </summary>
        public static new bool CanExecute(ActionContext context, object objParams)
        {
            if (!CmdActionDeleteView.CanExecute(context, objParams))
            {
                return false;
            }

            if (!context.Presenter.Selection.IsEmpty())
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
