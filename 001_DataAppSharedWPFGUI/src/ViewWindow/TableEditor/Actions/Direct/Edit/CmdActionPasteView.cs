/*
 * Pastes clipboard content into the table view. It first tries the native cell block referenced
 * through ClipboardManager, and otherwise parses clipboard text into a CellBlock using
 * AutoDetectOptions and DefaultFormat. The placement parameter picks Overwrite (the default),
 * OverwriteTransparent (overwrite plus a transparency flag) or Append (at the row count). A single
 * value fills the whole selection. A one-row block exactly as wide as the selection is written
 * across the selection's top row. Native row blocks are inserted as rows, and everything else goes
 * through RangeInsert at an anchor cell. Edits are captured into an ActionCaptureGridChange; a
 * failed load or parse returns null before any capture begins.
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
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Constant;
using DataApp.Shared.WPFGUI.Macro;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Edit
{
    public class CmdActionPasteView : CmdActionBase
    {
        #region Construction

        public CmdActionPasteView()
        {
            // Marks the command as a structural change, since a paste can insert rows through
            // RowsInsert or RangeInsert.
            this.StructureChange = true;
            this.AutoDetectOptions = null;
            this.DefaultFormat = null;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Passed unchanged to the text parser on the text path; the native cell block path ignores
        /// it.
        /// </summary>
        public ExchangeOptionsCSV AutoDetectOptions { get; set; }

        /// <summary>
        /// Text-path parse configuration. While null, a default paste CSV configuration is created
        /// per Execute, and AdaptForPaste is applied to whichever configuration is used.
        /// </summary>
        public IConfiguration DefaultFormat { get; set; }

        #endregion

        #region Execution

        /// <summary>
        /// No CanExecute check is made here. Whether anything is pasted depends on the native path
        /// path, the clipboard text read and the parsing results below.
        /// </summary>
        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            View v = context.Document.DataView;
            CellSelection selection = context.Presenter.Selection;
            CellIteratorSource cis = new CellIteratorSource(v, selection.Bounds);

            CellBlock cb;
            // Overwrite is used when objParams supplies no CellPlacement.
            CellPlacement cp = objParams.GetParameter(CellPlacement.Overwrite);
            bool blnTransparent = false;

            //-- Check if we should be overwriting transparency cells or not...
            if (cp == CellPlacement.OverwriteTransparent)
            {
                // Folding OverwriteTransparent into Overwrite lets every later test against
                // Overwrite cover it; the transparency survives only in the flag.
                cp = CellPlacement.Overwrite;
                blnTransparent = true;
            }

            //-- Check the clip board for previous copy operation cell block
            string clipFile = ClipboardManager.GetCellBlockPath();
            if (!string.IsNullOrEmpty(clipFile))
            {
                // A path that fails to load returns null before BeginCapture, so no capture is
                // left open.
                cb = ClipboardManager.LoadCellBlock(clipFile, false);
                if (cb == null)
                {
                    return null;
                }

                v.Source.BeginCapture();
                // A single copied value is written into every cell of the selection. With a 3x4
                // selection, all 12 cells receive the same value.
                if ((cp == CellPlacement.Overwrite) && cb.IsSingle())
                {
                    //-- Targets the whole selection
                    v.RangeSetValue(cis, cb[0, 0], blnTransparent);
                }
                else if ((cp == CellPlacement.Overwrite) && cb.IsBlock() && (cb.Rows.Count == 1) && (cb.Columns.Count == selection.Bounds.Width))
                {
                    //-- Column count matches selected so targets just top row of the selection
                    v.RangeSetValues(selection.Bounds, cb.GetRowData(0), blnTransparent);
                }
                else if (cb.IsRows())
                {
                    // This starting value is replaced in both branches below.
                    int insertRow = selection.Bounds.TopRow;

                    if (cp == CellPlacement.Append)
                    {
                        // Append places the rows after the last row, at index Rows.Count.
                        insertRow = v.Rows.Count; 
                    }
                    else
                    {
                        insertRow = selection.Bounds.TopRow;

                        // When whole rows are selected, they are deleted first so the pasted rows
                        // replace them. insertRow was read before the delete. For example, with
                        // rows 2 to 4 selected and a 5-row block, rows 2 to 4 are removed, 5 rows
                        // go in at 2, and rows 2 to 6 end up selected.
                        if (selection.IsRows())
                        {
                            v.RowsDelete(cis);
                        }
                    }

                    v.RowsInsert(insertRow, cb);
                    context.Presenter.SelectRows(insertRow, cb.Rows.Count);
                    context.Presenter.GotoRow(insertRow);
                }
                else
                {
                    Cell cell;

                    if (cp == CellPlacement.Append)
                    {
                        // The Cell constructor takes the column first and the row second. Append
                        // anchors at the selection's left column on the row past the end.
                        cell = new Cell(selection.Bounds.LeftColumn, v.Rows.Count);
                    }
                    else
                    {
                        cell = new Cell(selection.Bounds.LeftColumn, selection.Bounds.TopRow);
                    }

                    // The rectangle is built from the anchor and the block's dimensions before
                    // RangeInsert runs, and is then used to select the pasted area.
                    CellRect cr = new CellRect(cell, cb);
                    // The overwrite argument is true only for Overwrite, including the folded
                    // transparent case. Append and any other placement pass false.
                    v.RangeInsert(cell, cb, (cp == CellPlacement.Overwrite), blnTransparent);
                    context.Presenter.SelectCells(cr);
                    context.Presenter.GotoRow(cell.Row);
                }

                return new ActionCaptureGridChange(this, context, selection, v.Source.EndCapture());
            }

            //-- Try clip board text...
            string text;

            // Reading the clipboard can throw, for example when another process holds it. Any
            // exception ends the paste with null and no capture.
            try
            {
                text = ClipboardHelper.GetClipboardText(Clipboard.GetDataObject());
            }
            catch (Exception)
            {
                return null;
            }

            if (text != null)
            {
                Cell cell;
                CellRect cr;
                IConfiguration format = this.DefaultFormat ?? ConfigurationExtensions.CreateDefault_PasteCSV();

                // Unlike the native path, text never uses the row-insertion branch. Multi-row text
                // falls through to RangeInsert.
                cb = text.ToCellBlock(this.AutoDetectOptions, format.AdaptForPaste());
                if (cb == null)
                {
                    return null;
                }

                // The anchor is computed before BeginCapture and is only used by the RangeInsert
                // branch.
                if (cp == CellPlacement.Append)
                {
                    cell = new Cell(selection.Bounds.LeftColumn, v.Rows.Count);
                }
                else
                {
                    cell = new Cell(selection.Bounds.LeftColumn, selection.Bounds.TopRow);
                }

                v.Source.BeginCapture();
                // Same single-value and matching-width single-row rules as on the native path.
                if ((cp == CellPlacement.Overwrite) && cb.IsSingle())
                {
                    v.RangeSetValue(cis, cb[0, 0], blnTransparent);
                }
                else
                {
                    if ((cp == CellPlacement.Overwrite) && cb.IsBlock() && (cb.Rows.Count == 1) && (cb.Columns.Count == selection.Bounds.Width))
                    {
                        v.RangeSetValues(selection.Bounds, cb.GetRowData(0), blnTransparent);
                    }
                    else
                    {
                        v.RangeInsert(cell, cb, (cp == CellPlacement.Overwrite), blnTransparent);
                        cr = new CellRect(cell, cb);
                        context.Presenter.SelectCells(cr);
                        context.Presenter.GotoRow(cell.Row);
                    }
                }

                return new ActionCaptureGridChange(this, context, selection, v.Source.EndCapture());
            }

            return null;
        }

        /// <summary>
        /// Enables paste whenever ClipboardManager reports clipboard data. It does not parse the
        /// data or inspect the selection.
        /// </summary>
        public static bool CanExecute(ActionContext context, object objParams)
        {
            if (ClipboardManager.HaveClipboardData())
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
