using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Selectors;

/// <summary>
/// Allows selection of all columns in the table.
/// </summary>
public class ProcessorSelectionColumn_All : ProcessorSelectionColumn_Base
{
    public ProcessorSelectionColumn_All( RuleSelectionColumn_All ruleCopy )
        : base( ruleCopy )
    {
    }

    /// <inheritdoc/>
    public override bool IsColumnMatch( IProcessorContext processorContext, IDataColumn column )
    {
        _ = processorContext; // Supress unused warning
        _ = column; // Supress unused warning

        // Matches every column, so it keeps no state to reset.
        return true;
    }

    /// <summary>Resets the selection matching state to before results had been matched.</summary>
    public override void Reset( )
    {
        // Nothing to do.
    }

}
