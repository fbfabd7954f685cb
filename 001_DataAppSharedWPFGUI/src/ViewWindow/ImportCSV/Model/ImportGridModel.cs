namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Model;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;

/// <summary>
/// Class GridModel.
/// Binds to Source property of a <see cref="WindowImportCSVModel"/> object
/// providing associated csv data items to a <see cref="TextGrid"/> user
/// interface element.
/// </summary>
/// <seealso cref="TextGridModelSimple" />
public class ImportGridModel : TextGridModelSimple
{
	private Table? _dataSource;

	/// <summary>
	/// Gets or sets the data source.
	/// </summary>
	public Table? DataSource
	{
		get => _dataSource;
		set
		{
			// Assigning the same table does not trigger a refresh.
			if(!Equals(_dataSource, value))
			{
				_dataSource = value;
				// Column and row counts are derived from the source, so the grid has to refresh
				// when it changes.
				NotifyRefresh();
			}
		}
	}

	/// <summary>
	/// Gets the column count.
	/// </summary>
	/// <value>The column count.</value>
	public override int ColumnCount
	{
		get
		{
			if(_dataSource != null)
			{
				return _dataSource.Columns.Count;
			}
			return 0;
		}
	}

	/// <summary>
	/// Gets the row count.
	/// </summary>
	/// <value>The row count.</value>
	public override int RowCount
	{
		get
		{
			if(_dataSource != null)
			{
				return _dataSource.Rows.Count;
			}
			return 0;
		}
	}

	/// <summary>
	/// Presents the grid header cell. This is the presenter for the corner cell.
	/// </summary>
	/// <param name="presenter">The cell presenter.</param>
	public override void PresentGridHeader(CellPresenterGridHeader presenter)
	{
		if(_dataSource == null)
		{
			return;
		}
	}

	/// <summary>
	/// Presents a column header.
	/// </summary>
	/// <param name="presenter">The cell presenter.</param>
	public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
	{
		if(_dataSource == null)
		{
			return;
		}
		// Header requests outside the column range are ignored, leaving the presenter unchanged.
		if(_dataSource.Columns.IsIndexInRange(presenter.Column))
		{
			Column column = _dataSource.Columns[presenter.Column];
			presenter.ColumnID = column.ID;
			presenter.ColumnName = column.Name;
			// Non-text columns are right aligned.
			if(column.ColumnType != TextType.Text)
			{
				presenter.LeftAlign = false;
			}
		}
	}

	/// <summary>
	/// Presents a row header.
	/// </summary>
	/// <param name="presenter">The cell presenter.</param>
	public override void PresentRowHeader(CellPresenterRowHeader presenter)
	{
		if(_dataSource == null)
		{
			return;
		}
		// Row 'Title' bemes the displayed index if not. Only when measuring, is their a Title row.
		if(presenter.CellStatus.IsMeasurement())
		{
			base.PresentRowHeader(presenter);
			return;
		}
		if(_dataSource.Rows.IsIndexInRange(presenter.Row))
		{
			Row row = _dataSource.Rows[presenter.Row];
			presenter.RowID = row.ID;
		}
	}

	/// <summary>
	/// Presents the cell.
	/// </summary>
	/// <param name="presenter">The cell presenter.</param>
	public override void PresentCell(CellPresenterCellText presenter)
	{
		if(_dataSource == null)
		{
			return;
		}
		int iRow = presenter.Row;
		int iColumn = presenter.Column;
		// Both the row and column indices are range-checked; requests outside either range leave
		// the presenter untouched.
		if(_dataSource.Rows.IsIndexInRange(presenter.Row) && _dataSource.Columns.IsIndexInRange(presenter.Column))
		{
			Row row = _dataSource.Rows[iRow];
			Column column = _dataSource.Columns[iColumn];

			presenter.ColumnID = column.ID;
			presenter.RowID = row.ID;
			// The cell text is looked up by Column object, not by position.
			presenter.CellText = row[column];

			if(column.ColumnType != TextType.Text)
			{
				presenter.LeftAlign = false;
			}
		}
	}
}
