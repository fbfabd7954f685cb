/*
 * Copies either the whole data view or the current selection to the clipboard. The cells are
 * captured into a CellBlock, which is always stored under the application's own clipboard format.
 * The block is also written as Unicode and CSV text, using DefaultFormat or, when that is null, a
 * default CSV configuration. CanExecute gates the copy, and Execute repeats that check itself.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System.Windows;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Edit
{
    public class CmdActionCopy : CmdActionBase
    {
        public CmdActionCopy() : base()
        {
            this.DefaultFormat = null;
        }

        public IConfiguration DefaultFormat { get; set; }

        public override void Execute(ActionContext context, object objParams)
        {
            // Because of this check, a direct call with nothing to copy returns without touching
            // the clipboard.
            if (!CanExecute(context, objParams))
            {
                return;
            }

            var dataView = context.Document.DataView;
            var paramStr = objParams.GetParameter<string>(string.Empty);
            // Only the exact string "all" copies the whole view; any other parameter, or none,
            // copies the selection.
            bool copyAll = paramStr == "all";
            var selection = context.Presenter.Selection;

            CellIteratorSource cbIter;
            var format = DefaultFormat ?? DataApp.Shared.Engine.Helper.ConfigurationExtensions.CreateDefault_CopyCSV();
            if (copyAll)
            {
                cbIter = new CellIteratorSource(dataView);
            }
            else
            {
                // The iterator covers the selection's bounding rectangle, and UpdateShape below
                // then applies the selection's own shape to the captured block.
                cbIter = new CellIteratorSource(dataView, selection.Bounds);
            }
            CellBlock cellBlock = new CellBlock();
            cellBlock.Capture(dataView, cbIter);
            if (!copyAll)
            {
                cellBlock.UpdateShape(selection.Shape);
            }

            string text;
            IDataObject data = new DataObject();
            // The cell block is stored in its own format on every copy, even when no text is
            // produced for the text formats.
            var strBlockData = ClipboardManager.SaveCellBlock(cellBlock);
            data.SetData(ClipboardManager.CellBlockFormat, strBlockData);
            // A single cell is copied as its bare value rather than through ToText with the
            // configured format.
            if (cellBlock.CellCount == 1)
            {
                text = cellBlock.GetValue(0, 0);
            }
            else
            {
                text = cellBlock.ToText(format);
            }
            if (!string.IsNullOrEmpty(text))
            {
                data.SetData(DataFormats.UnicodeText, text, true);
                data.SetData(DataFormats.CommaSeparatedValue, text, true);
            }
            ClipboardHelper.SetDataObjectSafe(data, true);

            this.RefreshClipboard = true;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            var paramStr = objParams.GetParameter<string>(string.Empty);
            bool copyAll = paramStr == "all";
            if (copyAll)
            {
                var dataView = context.Document.DataView;
                // Copying all needs at least one column and one row, so a view with columns but 0
                // rows is refused.
                return dataView.Columns.Count > 0 && dataView.Rows.Count > 0;
            }
            if (!context.Presenter.Selection.IsEmpty())
            {
                return true;
            }
            return false;
        }
    }
}
