using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Monitor;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext;

/// <summary>
/// Broker for processing input
/// </summary>
public class DataBroker
{
    private readonly DataCleanExecutor _processorExecutor;
    private readonly DataStage _dataStage;
    private readonly ProcessorContext _processorContext;

    public StageColumnCollection SourceColumns => _dataStage.SourceColumns;
    public DataStage Stage => _dataStage;
    public ChangeMonitorCount Monitor
    {
        // Returns null if the context's monitor is not a ChangeMonitorCount.
        get => _processorContext.Monitor as ChangeMonitorCount;
        set => _processorContext.Monitor = value;
    }


    public DataBroker(DataCleanExecutor processorExecutor)
    {
        // With no executor given, a default one is used so the broker can still run.
        _processorExecutor = processorExecutor ?? new DataCleanExecutor();
        _dataStage = new DataStage();

        _processorContext = new ProcessorContext(_processorExecutor, _dataStage);
    }

    public void Initialise(StageColumnCollection sourceSchema)
    {
        // The processors are initialised first (as the engine's broker does); source columns must
        // be set before the column actions run, as they build the column map from them.
        _processorExecutor.Initialise(_processorContext);
        _dataStage.UpdateSourceColumns(sourceSchema);

        // Column name actions run before column actions, which receive the stage's column map.
        _processorExecutor.ExecuteColumnNameActions(_processorContext);
        _processorExecutor.ExecuteColumnActions(_processorContext, sourceSchema, _dataStage.ColumnMap);
    }

    /// <summary>
    /// Process input row
    /// </summary>
    /// <param name="rowDataSource"></param>
    public void ProcessRow(SourceData rowDataSource)
    {
        // The row must be staged before row and cell actions read it.
        _dataStage.SetSourceRow(rowDataSource);

        // Row actions run before cell actions for each row; selectors start each row afresh.
        _processorExecutor.ResetRowSelectors();
        _processorExecutor.ExecuteRowActions(_processorContext);
        _processorExecutor.ExecuteCellActions(_processorContext);

        // Increment current row
        _processorContext.IncrementRow();
    }

    public void Finalise(bool bSuccessful)
    {
        _processorExecutor.Finalize(_processorContext);
    }
}
