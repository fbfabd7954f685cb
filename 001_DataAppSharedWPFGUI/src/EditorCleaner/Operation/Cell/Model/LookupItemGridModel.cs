/*
 * Grid model that shows a lookup collection as two columns, key and value. The grid asks for
 * counts and then calls the presenter methods per header and cell. Each method fills the presenter
 * from the current collection. Assigning a different collection triggers a refresh.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source.Specialised.Presenter;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.Presenter;

using static DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared.LookupItemCollection;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Model;

public class LookupItemGridModel : TextGridModelSimple
{
  /// <summary>
  /// Header captions for the two columns. Changing them does not trigger a refresh.
  /// </summary>
  private string _keyName = "Key";
  private string _valueName = "Value";

  public string KeyName
  {
    get => _keyName;
    set => _keyName = value;
  }

  public string ValueName
  {
    get => _valueName;
    set => _valueName = value;
  }

  private LookupItemCollection? _dataSource;
  public LookupItemCollection? DataSource
  {
    get => _dataSource;
    set
    {
      // Assigning an equal collection skips NotifyRefresh, so the grid is not redrawn needlessly.
      if (!Equals(_dataSource, value))
      {
        _dataSource = value;
        NotifyRefresh();
      }
    }
  }
  #region Sizes
  /// <summary>
  /// A null source reports zero columns and zero rows, so nothing is drawn.
  /// </summary>
  public override int ColumnCount => _dataSource is null ? 0 : 2;
  public override int RowCount => _dataSource is null ? 0 : _dataSource.Count;
  #endregion

  #region Presenters

  public override void PresentGridHeader(CellPresenterGridHeader presenter)
  {
    if (_dataSource is not { } dataSource)
      return;
  }

  public override void PresentColumnHeader(CellPresenterColumnHeader presenter)
  {
    if (_dataSource is not { } dataSource)
      return;

    // Column 0 shows the key caption and column 1 the value caption. Any other index leaves the
    // presenter untouched.
    switch (presenter.Column)
    {
      case 0: presenter.ColumnID = 0; presenter.ColumnName = _keyName; break;
      case 1: presenter.ColumnID = 1; presenter.ColumnName = _valueName; break;
    }
  }

  public override void PresentRowHeader(CellPresenterRowHeader presenter)
  {
    if (_dataSource is not { } dataSource)
      return;

    // During a measurement pass the base class sizes the header, and no row ID is set.
    if (presenter.CellStatus.IsMeasurement())
    {
      base.PresentRowHeader(presenter);
      return;
    }

    int row = presenter.Row;

    // The row index is range-checked because the grid may ask for rows outside the collection.
    if (row >= 0 && row < dataSource.Count)
    {
      presenter.RowID = (uint)row;
    }
  }

  /// <summary>
  /// Cell (3, 1) shows dataSource[3].Value with RowID 3 and ColumnID 1. Out-of-range rows or
  /// columns leave the presenter unchanged.
  /// </summary>
  public override void PresentCell(CellPresenterCellText presenter)
  {
    if (_dataSource is not { } dataSource)
      return;

    int row = presenter.Row;
    int column = presenter.Column;

    if (row >= 0 && row < dataSource.Count)
    {
      switch (column)
      {
        case 0:
          {
            presenter.ColumnID = 0;
            presenter.RowID = (uint)row;
            presenter.CellText = dataSource[row].Key;
          }
          break;
        case 1:
          {
            presenter.ColumnID = 1;
            presenter.RowID = (uint)row;
            presenter.CellText = dataSource[row].Value;
          }

          break;
      }
    }
  }
  #endregion
}
