/*
 * Removes every row matched by the rule's row selector from the output table. The monitor is told
 * about each row before it is removed, and one log entry is written per call whenever at least one
 * row matched.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Architecture.Logging.Extentions;
using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;

/// <summary>
/// Provide the capability to marked a row as deleted.
/// </summary>
public class ProcessorOperationRow_Delete : ProcessorOperationRow_Base
{
    public ProcessorOperationRow_Delete( RuleOperationRow_Delete ruleCopy )
        : base( ruleCopy )
    {
    }

    /// <inheritdoc/>
    public override void ProcessRows( IProcessorContext processorContext )
    {
        // The matches are copied into a list so that removing rows does not disturb the
        // enumeration.
        List<Exchange.Stage.StageRow> listRows = [.. processorContext.MatchingRows( SelectorID )];
        if ( listRows.Count == 0 ) return;

        foreach ( Exchange.Stage.StageRow row in listRows )
        {
            //
            // Cell Monitoring
            if ( processorContext.Monitor != null )
            {
                // The delete is recorded while the row is still in the output table.
                processorContext.Monitor.AddRowDelete( row, this );
            }

            processorContext.Output.Rows.Remove( row );
        }
        
        // This is written once after the loop, not once per removed row.
        processorContext.LogTarget?.WriteInformation( $"Deleted at { processorContext.Index }", Name, "Row Change" );
    }
}
