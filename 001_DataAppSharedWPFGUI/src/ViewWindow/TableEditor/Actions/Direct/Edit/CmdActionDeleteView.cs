/*
 * Deletes the selected part of the table view, choosing the operation by selection kind. Whole-row
 * or whole-table selections delete rows, whole-column selections delete columns, and any other
 * range is blanked in place. All edits are recorded between BeginCapture and EndCapture on the
 * view's source. The result becomes an ActionCaptureGridChange that keeps the pre-delete selection
 * for undo. An empty selection returns null before any capture starts.
 */
using System.Windows;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Edit
{
    public class CmdActionDeleteView : CmdActionBase
    {
        #region Construction

        #endregion

        #region Execution
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            View v = context.Document.DataView;
            CellSelection selection = context.Presenter.Selection;
            CellIteratorSource cis = new CellIteratorSource(v, selection.Bounds);

            v.Source.BeginCapture();
            if (selection.IsRows() || selection.IsAll())
            {
                // The top row is read before RowsDelete runs. Afterwards one row is selected at
                // that same index. For example, deleting rows 5 to 8 leaves row 5 selected, which
                // now holds whatever row follows the deleted block.
                int intRow = selection.Bounds.TopRow;

                v.RowsDelete(cis);
                context.Presenter.SelectRows(intRow, 1);
            }
            else if (selection.IsColumns())
            {
                v.ColumnsDelete(cis);
                // Column indexes shift after the delete, so the selection is cleared rather than
                // moved.
                context.Presenter.SelectAll(false);
            }
            else
            {
                // A partial range keeps its rows and columns; only the cell values are blanked.
                v.RangeBlank(cis);
            }

            // EndCapture closes the capture opened above. Every branch between the two calls must
            // reach this line, or the capture would stay open.
            return new ActionCaptureGridChange(this, context, selection, v.Source.EndCapture());
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.Presenter.Selection.IsEmpty())
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
