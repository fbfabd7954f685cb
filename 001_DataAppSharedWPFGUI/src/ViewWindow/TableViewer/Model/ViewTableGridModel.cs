/*
 * Feeds a text grid from a document's row and column view. Assigning Document sets DataSource to
 * that document's DataView. DataSource moves the column and row change subscriptions from the old
 * view to the new one, so only the current view triggers grid notifications. The Present methods
 * fill header and cell presenters by index and leave them untouched when there is no view or the
 * index is out of range. HandleCommand turns a toggle on a column header into a sort action that
 * it sends to the presenter.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface;

using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Auto;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;


using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using System.ComponentModel.Design;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Model
{
    public class ViewTableGridModel : TextGridModelSimple
    {
        /// <summary>
        /// Receives the sort actions built in HandleCommand; it may be null, which the
        /// null-conditional call there tolerates.
        /// </summary>
        private readonly IDataPresenter _presenter;

        private IDocument _dataDocument;
        /// <summary>
        /// Set only through DataSource, which keeps the event subscriptions matched to the view
        /// held here.
        /// </summary>
        private View _dataSource;



        public ViewTableGridModel(IDataPresenter presenter)
        {
            _presenter = presenter;
        }
        public IDataPresenter Presenter
        {
            get
            {
                return _presenter;
            }
        }

        public IDocument Document
        {
            get
            {
                return _dataDocument;
            }
            set
            {
                // Reassigning the same document is ignored, so subscriptions are not dropped and
                // added again.
                if (!Equals(_dataDocument, value))
                {
                    if (_dataDocument != null)
                    {
                        // Detaching first unsubscribes from the old view, even when the new
                        // document is null.
                        DataSource = null;
                    }

                    _dataDocument = value;

                    if(_dataDocument != null)
                    {
                        // The view is read once here; if the document later exposes a different
                        // DataView, the model keeps the old one until Document is assigned again.
                        DataSource = _dataDocument?.DataView;
                    }
                    
                }
            }
        }

        public View DataSource
        {
            get
            {
                return _dataSource;
            }
            private set
            {
                if (!Equals(_dataSource, value))
                {
                    if (_dataSource != null)
                    {

                        // Unsubscribing before the field is replaced stops the old view from
                        // calling into this model after it is swapped out.
                        _dataSource.Columns.ColumnChange -= Columns_ColumnChange;

                        _dataSource.Rows.RowChange -= Rows_RowChange;
                        _dataSource.Rows.RowBlockChange -= Rows_RowBlockChange;
                    }

                    _dataSource = value;

                    if (_dataSource != null)
                    {

                        // Each view is subscribed at most once, because this block runs only when
                        // the value actually changes.
                        _dataSource.Columns.ColumnChange += Columns_ColumnChange;

                        _dataSource.Rows.RowChange += Rows_RowChange;
                        _dataSource.Rows.RowBlockChange += Rows_RowBlockChange;
                    }
                    
                }
            }
        }

        #region INotifyProperty

        #endregion

        #region ITextGridModel
        public override int ColumnCount
        {
            get
            {
                // Both counts report 0 while no view is attached, giving an empty grid.
                if (_dataSource != null)
                {
                    return _dataSource.Columns.Count;
                }
                return 0;
            }
        }



        public override int RowCount
        {
            get
            {
                if (_dataSource != null)
                {
                    return _dataSource.Rows.Count;
                }
                return 0;
            }
        }
        #endregion



        #region ITextGridModelSimple
        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            var source = _dataSource;
            if (source == null)
            {
                return;
            }
        }

        public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
        {
            if (_dataSource == null)
            {
                return;
            }

            // Requests for a column index out of range leave the presenter unchanged.
            if (_dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                Column column = _dataSource.Columns[presenter.Column];


                presenter.ColumnID = column.ID;

                presenter.ColumnName = column.Name;

                // Apply Special Property (Text type)
                if (column.ColumnType != TextType.Normal)
                {
                    // Columns whose TextType is anything other than Normal are not left-aligned in
                    // the header, and PresentCell does the same for their cells.
                    presenter.LeftAlign = false;
                }

                // Sort Configuration
                var sort = _dataSource.Rows.Sort[column];
                // The sort lookup by column gives null when the column is not a sort key, and then
                // no arrow is set.
                if (sort != null)
                {
                    // Only Ascending and Descending set an arrow image; any other direction leaves
                    // SortImage as the presenter had it.
                    switch (sort.Direction)
                    {
                        case SortDirection.Ascending:
                            presenter.SortImage = "triangle-up-filled-small";
                            break;
                        case SortDirection.Descending:
                            presenter.SortImage = "triangle-down-filled-small";
                            break;
                    }
                    
                }
            }
        }

        public override void PresentRowHeader(CellPresenterRowHeader presenter)
        {
            if (_dataSource == null)
            {
                return;
            }
            // Measurement passes are handed to the base class and skip the row lookup.
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                base.PresentRowHeader(presenter);
                return;
            }

            if (_dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                Row row = _dataSource.Rows[presenter.Row];
                presenter.RowID = row.ID;

            }
        }

        public override void PresentCell(CellPresenterCellText presenter)
        {
            if (_dataSource == null)
            {
                return;
            }

            int rowIndex = presenter.Row;
            int columnIndex = presenter.Column;


            // Both the row and column indices are range-checked here; requests outside either range
            // leave the presenter untouched.
            if (_dataSource.Rows.IsIndexInRange(presenter.Row) && _dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                Row row = _dataSource.Rows[rowIndex];
                Column column = _dataSource.Columns[columnIndex];
                presenter.ColumnID = column.ID;
                presenter.RowID = row.ID;


                // The text is read from the row using the Column object, not the grid index.
                presenter.CellText = row[column];


                if (column.ColumnType != TextType.Normal)
                {
                    presenter.LeftAlign = false;
                }
            }

        }


        public override void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled)
        {
            // Only ToggleSelection commands on a column header are intercepted; everything else is
            // left unhandled.
            if (commandAction.HasFlag(CommandAction.ToggleSelection))
            {
                if (address.IsColumnHead)
                {
                    // AddColumn is true when the KeyModOne modifier flag comes with the click.
                    var cmd = new CmdActionSortView
                    {
                        ColumnIndex = address.Column,
                        AddColumn = commandAction.HasFlag(CommandAction.KeyModOne)

                    };

                    _presenter?.ProcessCommandAction(cmd, null);

                    // handled is set even when _presenter is null and no sort action ran.
                    handled = true;
                }
            }
        }
        #endregion

        #region TableHandlers
        /// <summary>
        /// Name, add/remove and move changes trigger a full refresh; type, width, alignment and
        /// bounds changes are ignored here.
        /// </summary>
        private void Columns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            switch (e.Change)
            {
                case ColumnChangeType.TYPE:
                    break;
                case ColumnChangeType.NAME:
                    NotifyRefresh();
                    break;
                case ColumnChangeType.WIDTH:
                    break;
                case ColumnChangeType.ALIGNMENT:
                    break;
                case ColumnChangeType.ADD_REMOVE:
                    NotifyRefresh();
                    break;
                case ColumnChangeType.MOVE:
                    NotifyRefresh();
                    break;
                case ColumnChangeType.BOUNDS:
                    break;
                default:
                    break;
            }
        }

        /// <summary>
        /// State changes and add/remove changes call NotifyAddedRows; value, decoration, move and
        /// bounds changes do nothing here.
        /// </summary>
        private void Rows_RowChange(IRowCollection sender, RowChangeEventArgs e)
        {
            switch (e.Change)
            {
                case RowChangeType.VALUE:
                    break;
                case RowChangeType.STATE:
                    NotifyAddedRows();
                    break;
                case RowChangeType.TEXT_DECORATION:
                    break;
                case RowChangeType.ADD_REMOVE:
                    NotifyAddedRows();
                    break;
                case RowChangeType.MOVE:
                    break;
                case RowChangeType.BOUNDS:
                    break;
                default:
                    break;
            }
        }

        private void Rows_RowBlockChange(IRowCollection sender, RowBlockChangeEventArgs e)
        {
            // Only block add/remove changes notify the grid; other block changes are ignored.
            if (e.Change == RowBlockChangeType.ADD_REMOVE)
            {
                NotifyAddedRows();
            }
        }

        #endregion
    }
}
