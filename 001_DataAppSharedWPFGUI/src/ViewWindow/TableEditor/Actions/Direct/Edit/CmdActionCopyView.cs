/*
 * Copies the selected cells of the table view to the system clipboard in two forms: as a native
 * cell block and as plain text. Execute first checks that the selection is not empty. It then
 * captures the cells inside the selection bounds into a CellBlock and reshapes the block to the
 * selection. The block is saved through ClipboardManager, and the returned string is stored under
 * the native cell block format; the text form is added under both Unicode text and CSV formats.
 * Execute returns null, so a copy adds no undo entry, and it sets the RefreshClipboard flag for
 * the caller.
 */
using System;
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
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.Macro;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Edit
{
    public class CmdActionCopyView : CmdActionBase
    {
        #region Construction

        public CmdActionCopyView()
        {
            this.DefaultFormat = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Text layout used when a multi-cell block is rendered to text. While this is null, each
        /// Execute creates a fresh default CSV copy configuration.
        /// </summary>
        public IConfiguration DefaultFormat { get; set; }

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

            IConfiguration format = this.DefaultFormat ?? ConfigurationExtensions.CreateDefault_CopyCSV();
            string data;
            IDataObject dao = new DataObject();
            CellBlock cb = new CellBlock();
            cb.Capture(v, cis);
            // The capture walks the rectangular selection bounds; applying the selection's shape
            // afterwards makes the block match the selection itself rather than only its bounding
            // rectangle.
            cb.UpdateShape(selection.Shape);

            //-- Save in the clipboard as both the native cell block format and as a csv pair
            string storeFile = ClipboardManager.SaveCellBlock(cb);
            // The native entry holds only the string returned by SaveCellBlock, not the cells. The
            // paste action reads the block back through ClipboardManager.
            dao.SetData(ClipboardManager.CellBlockFormat, storeFile);

            // A 1x1 selection puts the bare cell value on the clipboard, so pasting "42" elsewhere
            // gives 42 rather than a formatted CSV line. Two or more cells are rendered with the
            // format above.
            if (cb.CellCount == 1)
            {
                //-- Single cell, for effective pasting into other programs...
                data = cb.GetValue(0, 0);
            }
            else
            {
                data = cb.ToText(format);
            }

            // When the text is null or empty, no text formats are added and the clipboard carries
            // only the native cell block entry.
            if (!string.IsNullOrEmpty(data))
            {
                dao.SetData(DataFormats.UnicodeText, data, true);
                dao.SetData(DataFormats.CommaSeparatedValue, data, true);
            }
            ClipboardHelper.SetDataObjectSafe(dao , true);

            // The protected setter only ORs the bit in, so the flag stays set on this instance
            // after the first copy.
            this.RefreshClipboard = true;
            return null;
        }

        /// <summary>
        /// The command is enabled when the selection holds at least one cell. This method is
        /// static, which is why the cut action hides it with new instead of overriding it.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (!context.Presenter.Selection.IsEmpty())
            {
                return true;
            }

            return false;
        }

        #endregion

        #region Methods

        #endregion
    }
}
