using System.Windows;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Model;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer
{
    public partial class WindowTableViewerModel
    {
        #region IDataPresenter

        /// <summary>
        /// Confirm that the user wishes to complete the current operation.
        /// </summary>
        /// <returns>null if not a completing operation. True to complete with dialog result True else false</returns>
        public bool? CompleteOperation(string parameter)
        {
            // Only the exact string "save" completes with true, and it returns true even when the
            // save fails or is not possible. Null or any other string returns false.
            if (parameter == "save")
            {
                Document_SaveAs();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Confirm that the user wishes to complete the current operation.
        /// </summary>
        /// <returns>false prevents complete.</returns>
        public bool CanCompleteOperation(string parameter)
        {
            // Always true, so Close is enabled whenever a view model is present.
            return true;
        }

        /// <summary>
        /// Confirm close. When closing is canceled return False.
        /// </summary>
        /// <returns>True is continue close process.</returns>
        public bool ConfirmClose()
        {
            if (Document_ConfirmClose())
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Adjust column widths to fit text.
        /// </summary>
        /// <param name="allColumns">True to fit all columns else fit to only visible columns.</param>
        public void AutoSizeAll(bool allColumns)
        {
            _viewGridModel.AutoSizeColumns(allColumns);
        }

        /// <summary>
        /// Redraw all.
        /// </summary>
        public void RedrawAll()
        {
            _viewGridModel.InvalidateAll();
        }

        /// <summary>
        /// Select all cells.
        /// </summary>
        /// <param name="select">False clears selection.</param>
        public void SelectAll(bool select)
        {
            // The select argument is passed into the all-range selection. The Selection setter
            // validates it against the current view and ignores null.
            Selection = CellSelection.AllRange(select);
        }

        /// <summary>
        /// Select Columns.
        /// </summary>
        /// <param name="column">Starting column</param>
        /// <param name="count">Number of columns. 0 clears selection.</param>
        public void SelectColumns(int column, int count)
        {
            Selection = CellSelection.ColumnRange(column, count);
        }

        /// <summary>
        /// Select rows 
        /// </summary>
        /// <param name="row">Starting row.</param>
        /// <param name="count">Number of rows.  0 clears selection.</param>
        public void SelectRows(int row, int count)
        {
            Selection = CellSelection.RowRange(row, count);
        }

        /// <summary>
        /// Select a cell block.
        /// </summary>
        /// <param name="cellRect">Cell rect to select</param>
        public void SelectCells(CellRect cellRect)
        {
            Selection = CellSelection.CellRange(cellRect);
        }

        /// <summary>
        /// Set the current font size.
        /// </summary>
        /// <param name="newFontSize">Something between TextGridMetrics.MinFontSize and TextGridMetrics.MaxFontSize</param>
        public void SetFontSize(double newFontSize)
        {
            _viewGridModel.SetFontSize(newFontSize);
        }

        /// <summary>
        /// Get the current font size.
        /// </summary>
        public double GetFontSize()
        {
            return _viewGridModel.GetFontSize();
        }

        /// <summary>
        /// Position column onto visible range.
        /// </summary>
        /// <param name="column">Column to scroll into view</param>
        public void GotoColumn(int column)
        {
            // Scrolling uses a cell that carries only the column, so only the horizontal position
            // is targeted. GotoRow does the same for the vertical position.
            _viewGridModel.ScrollModelIntoView(Cell.ColumnCell(column));
        }

        /// <summary>
        /// Position row onto visible range.
        /// </summary>
        /// <param name="row">Row to scroll into view</param>
        public void GotoRow(int row)
        {
            _viewGridModel.ScrollModelIntoView(Cell.RowCell(row));
        }

        /// <summary>
        /// Position cell onto visible range.
        /// </summary>
        /// <param name="cell">Cell to scroll into view.</param>
        public void GotoCell(Cell cell)
        {
            _viewGridModel.ScrollModelIntoView(cell);
        }

        public string InstanceTitle
        {
            get { return _strInstanceTitle; }
            set
            {
                SetAndNotify(ref _strInstanceTitle, value);
            }
        }
        private string _strInstanceTitle = "View Table";

        public Params.TableViewerParams Parameters
        {
            get { return _tableViewerParams; }
            set
            {
                // Assigning an equal value does nothing, so the same parameters never cause a
                // reload.
                if (!Equals(_tableViewerParams, value))
                {
                    //
                    // Clear All
                    //
                    _viewGridModel.Document = null;

                    if (_dataDocument != null)
                    {
                        // The old document is disposed and every dependent field is cleared before
                        // new values are loaded. While a new document is being built, the grid
                        // holds no document.
                        _dataDocument.Dispose();
                        _dataDocument = null;
                    }

                    if (_ViewTable != null)
                    {
                        _ViewTable = null;
                    }

                    _actionContext = null;

                    //
                    // Load All
                    //
                    _tableViewerParams = value;
                    _tableViewerParams?.LoadGestures();

                    // Without a DataSource, the document and action context stay null, and every
                    // command's CanExecute works against a null context.
                    if (_tableViewerParams?.DataSource != null)
                    {
                        _ViewTable = _tableViewerParams.DataSource;
                        _dataDocument = new DataDocument(_ViewTable);
                        _actionContext = new Actions.Shared.ActionContext(_dataDocument, this);
                    }

                    // Assigned even when null, so clearing Parameters (as Window_Closed does)
                    // detaches the grid.
                    _viewGridModel.Document = _dataDocument;

                    // Configure after form as loaded.
                    Application.Current.Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.Render, (System.Action)_Document_AfterLoad);
                }
            }
        }
        private Params.TableViewerParams _tableViewerParams;

        private WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table _ViewTable;

        #endregion
        #region View Related Properties

        /// <summary>
        /// Get the current number of columns.
        /// </summary>
        public int? DocumentColumns
        {
            get { return _dataDocument?.DocumentTable?.Columns.Count; }
        }

        /// <summary>
        /// Get the current number of rows.
        /// </summary>
        public int? DocumentRows
        {
            get { return _dataDocument?.DocumentTable?.Rows.Count; }
        }

        /// <summary>
        /// Get a description of the current cell selection
        /// </summary>
        public string SelectionDesc
        {
            get
            {
                var selection = Selection;
                return selection?.MakeDescription();
            }
        }

        /// <summary>
        /// Get the number of selected cells.
        /// </summary>
        public int? SelectedCells
        {
            get
            {
                return Selection?.CellCount;
            }
        }

        /// <summary>
        /// Get the grid document model.
        /// </summary>
        public ViewTableGridModel GridView
        {
            get { return _viewGridModel; }
        }
        private ViewTableGridModel _viewGridModel;

        /// <summary>
        /// A text block has been selected.
        /// </summary>
        public CellSelection Selection
        {
            get
            {
                return _cellSelection;
            }
            set
            {
                // Null is ignored rather than stored, so Selection never becomes null through this
                // setter.
                if (value == null)
                {
                    return;
                }

                // The new selection is checked against the current document's view before it is
                // stored. The two derived properties are only re-raised when the stored value
                // actually changed.
                value = value.CheckSelection(_dataDocument?.DataView);
                if (SetAndNotify(ref _cellSelection, value))
                {
                    RaisePropertyChanged(nameof(SelectionDesc));
                    RaisePropertyChanged(nameof(SelectedCells));
                }
            }
        }
        private CellSelection _cellSelection = new CellSelection();
        #endregion

    }
}
