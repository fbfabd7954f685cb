/*
 * Connects a document's data view to a text grid. The grid asks for row and column counts and for
 * each header and cell to present, and the model fills those presenters from the view's rows and
 * columns. Setting Document moves DataSource to that document's DataView, and the event
 * subscriptions move with it, so column and row changes in the view trigger grid refresh
 * notifications. During an in-place edit, a CellEditEffect is added and kept in step with the
 * editor's text, then removed on cancel or commit. A commit, or a click on a column header,
 * becomes a command action handed to the presenter rather than being written into the view here.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Auto;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Model.Effects;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Constant;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

using System;

using InterfaceBase = WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.TextGridModelSimple;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Model
{
    /// <summary>
    /// Derives from TextGridModelSimple through the InterfaceBase alias, overriding its
    /// presentation, editing and command hooks.
    /// </summary>
    public class EditTableGridModel : InterfaceBase
    {
        #region Fields
        // The presenter callback.
        private readonly IDataPresenter _presenter;

        // The current data document.
        private IDocument _dataDocument;

        // The current data souce.
        private View _dataSource;

        // The current active cell effect if any.
        private CellEditEffect _cellEditEffect;
        #endregion
        #region Constructor
        /// <summary>
        /// Constructs an instance of the EditTableGridModel class.
        /// </summary>
        /// <param name="presenter">The data presenter to use for queries.</param>
        public EditTableGridModel(IDataPresenter presenter)
        {
            // Command dispatch below uses null-conditional calls, so a null presenter makes
            // commits and header sorts do nothing instead of throwing.
            _presenter = presenter;
        }
        #endregion
        #region EditTableGridModel
        /// <summary>
        /// Gets the data presenter for this module.
        /// </summary>
        public IDataPresenter Presenter => _presenter;

        /// <summary>
        /// Gets and sets the document managed by this instance.
        /// </summary>
        public IDocument Document
        {
            get => _dataDocument;
            set
            {
                // Assigning the same document again changes nothing, so subscriptions are not torn
                // down and rebuilt.
                if (!Equals(_dataDocument, value))
                {
                    if (_dataDocument != null)
                    {
                        // Clearing DataSource first detaches the handlers from the old view before
                        // the document reference is replaced; assigning a null document leaves
                        // DataSource null.
                        DataSource = null;
                    }

                    _dataDocument = value;
                    if (_dataDocument != null)
                    {
                        DataSource = _dataDocument?.DataView;
                    }
                }
            }
        }
        /// <summary>
        /// Gets and sets the current data source.
        /// </summary>
        public View DataSource
        {
            get => _dataSource;
            private set
            {
                // Handlers must be removed from the old view before replacing it, otherwise its
                // events would keep calling this model and its event lists would keep the model
                // reachable.
                if (!Equals(_dataSource, value))
                {
                    // Unsubscribe.
                    if (_dataSource != null)
                    {
                        _dataSource.Columns.ColumnChange -= Columns_ColumnChange;
                        _dataSource.Rows.RowChange -= Rows_RowChange;
                        _dataSource.Rows.RowBlockChange -= Rows_RowBlockChange;
                    }

                    // Set value.
                    _dataSource = value;

                    // Resubscribe.
                    if (_dataSource != null)
                    {
                        _dataSource.Columns.ColumnChange += Columns_ColumnChange;
                        _dataSource.Rows.RowChange += Rows_RowChange;
                        _dataSource.Rows.RowBlockChange += Rows_RowBlockChange;
                    }
                }
            }
        }
        #endregion
        #region TextGridModelBase
        /// <summary>
        /// Without a data source both counts are zero, so the grid has no rows or columns to
        /// request.
        /// </summary>
        public override int ColumnCount => _dataSource?.Columns.Count ?? 0;
        public override int RowCount => _dataSource?.Rows.Count ?? 0;

        public override void PresentGridHeader(CellPresenterGridHeader presenter)
        {
            if (_dataSource == null)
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

            // Out-of-range column indexes leave the header presenter untouched.
            if (_dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                Column colView = _dataSource.Columns[presenter.Column];

                presenter.ColumnID = colView.ID;
                presenter.ColumnName = colView.Name;
                // Any column type other than String sets LeftAlign to false; String columns keep
                // whatever alignment the presenter already had.
                if (colView.ColumnType != TextType.String)
                {
                    presenter.LeftAlign = false;
                }

                // A null sort property means the column takes no part in the view's sort, so no
                // sort image is set; directions other than the two handled below also leave it
                // unset.
                RowSortProperty sortProperty = _dataSource.Rows.Sort[colView];
                if (sortProperty != null)
                {
                    switch (sortProperty.Direction)
                    {
                        case SortDirection.Ascending:
                            presenter.SortImage = "triangle-up-filled-small";
                            break;
                        case SortDirection.Decending:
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

            // Measurement passes go to the base implementation and return early, so sizing does
            // not depend on row IDs from the view.
            if (CellStateHelper.IsMeasurement(presenter.CellStatus))
            {
                base.PresentRowHeader(presenter);
                return;
            }

            if (_dataSource.Rows.IsIndexInRange(presenter.Row))
            {
                Row rowView = _dataSource.Rows[presenter.Row];
                presenter.RowID = rowView.ID;
            }
        }
        public override void PresentCell(CellPresenterCellText presenter)
        {
            if (_dataSource == null)
            {
                return;
            }

            int row = presenter.Row;
            int column = presenter.Column;

            // Both the row and column indices are range-checked here; requests outside either range
            // leave the presenter untouched.
            if (_dataSource.Rows.IsIndexInRange(presenter.Row) && _dataSource.Columns.IsIndexInRange(presenter.Column))
            {
                Row rowView = _dataSource.Rows[row];
                Column colView = _dataSource.Columns[column];

                presenter.ColumnID = colView.ID;
                presenter.RowID = rowView.ID;
                // Cell text is read by indexing the row with the Column object, not with the
                // numeric column index.
                presenter.CellText = rowView[colView];
                if (colView.ColumnType != TextType.String)
                {
                    presenter.LeftAlign = false;
                }
            }
        }
        #region Editing
        /// <summary>
        /// Returns the editor's starting text. When there is no data source or the cell is outside
        /// the view it returns an empty string, and no edit effect is added.
        /// </summary>
        public override string BeginCellEdit(ITextGridView view, int row, int column)
        {
            if (_dataSource == null)
            {
                return string.Empty;
            }

            if (!_dataSource.ContainsCell(row, column))
            {
                return string.Empty;
            }

            string strText = _dataSource[row, column];
            // Null cell text becomes an empty string, so neither the editor nor the effect ever
            // receives null.
            strText = string.IsNullOrEmpty(strText) ? string.Empty : strText;

            // Capture the editing link.
            _cellEditEffect = new CellEditEffect(this);
            // While the effect is registered, its Apply replaces the displayed text of every cell
            // inside the presenter's selection bounds with the text being typed.
            CellEffects.Add(_cellEditEffect);
            // The effect starts with an empty string. For a cell holding "42", setting "42" here
            // is a change, so SelectText calls InvalidateAll; for an empty cell nothing is
            // invalidated.
            _cellEditEffect.SelectText = strText;

            return strText;
        }
        public override void CancelCellEdit(ITextGridView view, int row, int column)
        {
            // Removing the effect and invalidating everything makes the selected cells show their
            // stored text again.
            CellEffects.Remove<CellEditEffect>();
            _cellEditEffect = null;
            InvalidateAll();
        }
        public override void CommitCellEdit(ITextGridView view, int row, int column, string value)
        {
            // The effect is removed before the range checks, so it is gone even when the commit
            // returns early.
            CellEffects.Remove<CellEditEffect>();
            _cellEditEffect = null;

            if (_dataSource == null)
            {
                return;
            }

            // Row and column are used only for this check; the action built below carries just the
            // new text.
            if (!_dataSource.ContainsCell(row, column))
            {
                return;
            }

            // Push the update to the main action layer.
            CmdActionEditView cav = new CmdActionEditView()
            {
                UpdateValue = value
            };
            // The edit goes through the presenter's action processing rather than being written
            // into _dataSource directly.
            _presenter?.ProcessCommandAction(cav, null);
        }
        public override void EditingValueChanged(ITextGridView view)
        {
            // Editor changes that arrive with no open edit are ignored.
            if (_cellEditEffect == null)
            {
                return;
            }
            // Text equal to the current SelectText causes no repaint, because SelectText compares
            // values before invalidating.
            _cellEditEffect.SelectText = view.EditingCellValue;
        }
        #endregion
        #region Command
        /// <summary>
        /// Handles any required command effects.
        /// </summary>
        /// <param name="view">The view that monitor the command.</param>
        /// <param name="commandAction">The command action taking place.</param>
        /// <param name="address">The cell that is the focus of the command.</param>
        /// <param name="commandParameter">A optional object to pass with the command.</param>
        /// <param name="handled">Hint, Action to be taken.</param>
        public override void HandleCommand(ITextGridView view, CommandAction commandAction, Cell address, object commandParameter, ref bool handled)
        {
            // Handle the local events.
            if (commandAction.HasFlag(CommandAction.Click))
            {
                // Clicks on anything other than a column head fall through without setting
                // handled.
                if (address.IsColumnHead)
                {
                    // bAdd is true when the Control flag is part of the click, and it is passed to
                    // the sort action as AddColumn.
                    bool bAdd = commandAction.HasFlag(CommandAction.Control);

                    CmdActionSortView sortAction = new CmdActionSortView()
                    {
                        ColumnIndex = address.Column,
                        AddColumn = bAdd
                    };
                    _presenter?.ProcessCommandAction(sortAction, null);

                    // Marking the click handled and returning stops any further processing of it.
                    handled = true;
                    return;
                }
            }
        }
        #endregion
        #endregion
        #region Event Handler
        /// <summary>
        /// Event handler for a TextColumn event.
        /// </summary>
        /// <param name="sender">The object that sent the event.</param>
        /// <param name="e">Event Information</param>
        private void Columns_ColumnChange(IColumnCollection sender, ColumnChangeEventArgs e)
        {
            // Insert, Delete, DeleteAt and Clear trigger a full NotifyRefresh; other column change
            // types are ignored.
            switch (e.Change)
            {
                case ColumnChangeType.Insert:
                case ColumnChangeType.Delete:
                case ColumnChangeType.DeleteAt:
                case ColumnChangeType.Clear:
                    NotifyRefresh();
                    break;
            }
        }

        private void Rows_RowChange(IRowCollection sender, RowChangeEventArgs e)
        {
            switch (e.Change)
            {
                // Add, Remove, Replace and DeleteAt all call NotifyAddedRows; any other row change
                // type is ignored.
                case RowChangeType.Add:
                case RowChangeType.Remove:
                case RowChangeType.Replace:
                case RowChangeType.DeleteAt:
                    NotifyAddedRows();
                    break;
            }
        }

        private void Rows_RowBlockChange(IRowCollection sender, RowBlockChangeEventArgs e)
        {
            switch (e.Change)
            {
                // AppendBlock is the only block change that triggers a row notification.
                case RowBlockChangeType.AppendBlock:
                    NotifyAddedRows();
                    break;
            }
        }
        #endregion
    }
}
