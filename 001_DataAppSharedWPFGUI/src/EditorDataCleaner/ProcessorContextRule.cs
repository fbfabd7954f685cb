using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Scripting.Token;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.Engine.Scripting.Token.Model;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Text.Scripting;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using DataApp.Shared.Engine.DataClean;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner;

/// <summary>
/// ViewModel Rule
/// </summary>
public class ProcessorContextRule : IProcessorContext
{
    /// <summary>
    /// Cells being previewed; rules run against single cells of this source.
    /// </summary>
    private readonly ICellSource _viewSource;
    /// <summary>
    /// Built lazily from the view source's columns on first access to OutputColumns, then kept.
    /// </summary>
    private StageColumnCollection _viewColumns;

    private readonly TokenProcessor _tokenProcessor;
    private readonly ColumnPresenter _columnModel;
    private readonly RowPresenter _rowModel;

    private ProcessorOperationCell_Base _processorExecutor;
    private ContextDataStore _dataStore;

    /// <summary>
    /// Constructor
    /// </summary>
    /// <param name="viewSource"></param>
    public ProcessorContextRule(ICellSource viewSource)
    {
        _viewSource = viewSource;
        // The token processor supplies the Column and Row presenters that rule expressions read,
        // so these must be fetched from the same processor.
        _tokenProcessor = TokenMacro.CreateExecution(TokenAreaClean.Cell);

        _columnModel = TokenMacro.GetTokenSource<ColumnPresenter>(_tokenProcessor, "Column");
        _rowModel = TokenMacro.GetTokenSource<RowPresenter>(_tokenProcessor, "Row");
        // Starts at row 0 until a cell is evaluated.
        _rowModel.Index = 0;
    }

    /// <summary>
    /// Data source associated with this context
    /// </summary>
    public ICellSource ViewSource => _viewSource;

    /// <summary>
    /// Processor
    /// </summary>
    public ProcessorOperationCell_Base CellProcessor
    {
        get => _processorExecutor;
        set
        {
            // Assigning the same processor again does nothing.
            if (Equals(value, _processorExecutor) == false)
            {
                _processorExecutor = value;
            }
        }
    }

    /// <summary>
    /// Data preview
    /// </summary>
    public StageTable Output => null;

    /// <summary>
    /// Columns
    /// </summary>
    public DataColumnCollection<DataColumn> OutputColumns
    {
        get
        {
            // Built once; later changes to the view source's columns are not picked up.
            if (_viewColumns == null)
            {
                _viewColumns = new StageColumnCollection();

                foreach (Column col in _viewSource.Columns)
                {
                    _viewColumns.Add(col.Name, col.DataType);
                }
            }

            return _viewColumns;
        }
    }

    /// <summary>
    /// Retrieve the current row index
    /// </summary>
    public int Index => _rowModel.Index;

    /// <summary>
    /// Used by the processor to summarise the data that will be written
    /// </summary>
    public ContextDataStore Store
    {
        get
        {
            if (_dataStore == null)
                _dataStore = new ContextDataStore();

            return _dataStore;
        }
    }

    /// <summary>
    /// Used by the processor to report errors and warnings about the data
    /// </summary>
    public ILogTarget LogTarget => null;

    /// <summary>
    /// Monitor this
    /// </summary>
    public IChangeMonitor Monitor => null;

    #region Processor Events

    /// <summary>
    /// Resolve a row selector
    /// </summary>
    /// <param name="selectorID"></param>
    /// <returns></returns>
    public IRowSelector ResolveRowSelector(Guid selectorID)
    {
        return null;
    }

    /// <summary>
    /// Resolve a column selector
    /// </summary>
    /// <param name="selectorID"></param>
    /// <returns></returns>
    public IColumnSelector ResolveColumnSelector(Guid selectorID)
    {
        return null;
    }

    /// <summary>
    /// Execute
    /// </summary>
    /// <param name="columnIndex"></param>
    /// <param name="rowIndex"></param>
    /// <param name="strSource"></param>
    public bool IsMatch(int columnIndex, int rowIndex, string strSource)
    {
        if (_processorExecutor == null)
            return false;

        if (_viewSource.Columns.IsIndexInRange(columnIndex) == false)
            return false;

        IColumnEx srcCol = _viewSource.Columns[columnIndex];
        // A row index outside the source still runs the rule, with a null row, so a value with no
        // backing row can be previewed.
        ITextRow srcRow = _viewSource.Rows.IsIndexInRange(rowIndex) ? _viewSource.Rows[rowIndex] : null;

        // Row and column presenters must be set before the rule runs because token expressions
        // read them during IsMatch.
        _rowModel.Index = rowIndex;

        // The presenter is 1-based while the column ordinal is 0-based, so ordinal 0 shows as
        // column 1.
        _columnModel.Index = srcCol.Ordinal + 1;
        _columnModel.Name = srcCol.Name;

        return _processorExecutor.IsMatch(this, srcCol, srcRow, strSource);
    }

    /// <summary>
    /// Execute
    /// </summary>
    /// <param name="columnIndex"></param>
    /// <param name="rowIndex"></param>
    /// <param name="strSource"></param>
    public string ProcessValue(int columnIndex, int rowIndex, string strSource)
    {
        // With no processor, or a column index out of range, the preview shows an empty string
        // rather than the source value.
        if (_processorExecutor == null)
            return string.Empty;

        if (_viewSource.Columns.IsIndexInRange(columnIndex) == false)
            return string.Empty;

        IColumnEx srcCol = _viewSource.Columns[columnIndex];
        ITextRow srcRow = _viewSource.Rows.IsIndexInRange(rowIndex) ? _viewSource.Rows[rowIndex] : null;

        _rowModel.Index = rowIndex;

        _columnModel.Index = srcCol.Ordinal + 1;
        _columnModel.Name = srcCol.Name;

        return _processorExecutor.ProcessValue(this, srcCol, srcRow, strSource);
    }

    /// <summary>
    /// Execute
    /// </summary>
    /// <param name="columnSource"></param>
    /// <param name="textRow"></param>
    /// <param name="rowIndex"></param>
    /// <param name="strSource"></param>
    /// <returns></returns>
    public string ProcessValue(IColumnEx columnSource, ITextRow textRow, int rowIndex, string strSource)
    {
        if (_processorExecutor == null)
            return string.Empty;

        // This overload takes the column directly, so no range check is made on it.
        _rowModel.Index = rowIndex;

        _columnModel.Index = columnSource.Ordinal + 1;
        _columnModel.Name = columnSource.Name;

        return _processorExecutor.ProcessValue(this, columnSource, textRow, strSource);
    }

    /// <summary>
    /// Update column source
    /// </summary>
    /// <param name="columnSource"></param>
    public void UpdateColumn(IColumnEx columnSource)
    {
        // Keeps the column presenter in step when the caller switches columns without processing a
        // value.
        _columnModel.Index = columnSource.Ordinal + 1;
        _columnModel.Name = columnSource.Name;
    }
    #endregion Processor Events

    #region Context for processor
    /// <summary>
    /// The text processor being using by this
    /// </summary>
    public TokenProcessor Processor => _tokenProcessor;

    /// <summary>
    /// Column data
    /// </summary>
    public ColumnPresenter ColumnPresenter => _columnModel;

    /// <summary>
    /// Row data
    /// </summary>
    public RowPresenter RowPresenter => _rowModel;
    #endregion Context for processor
}
