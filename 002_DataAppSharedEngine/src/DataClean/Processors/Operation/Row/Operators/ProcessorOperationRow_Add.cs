/*
 * Inserts one new row next to each row matched by the rule's row selector, either directly before
 * or directly after it, and can fill that row. Matching rows are collected first. Then each new
 * row is placed, filled by cloning the source row or by resolving value templates column by
 * column, reported to the monitor if there is one, and logged.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;

/// <summary>
/// Provide the abilty to insert a row directly before or after the select row.
/// </summary>
public class ProcessorOperationRow_Add : ProcessorOperationRow_Base
{
    /// <summary>
    /// Fixed from the rule at construction and applied to every matched row.
    /// </summary>
    private readonly RuleOperationRow_Add.AddPosition _addPosition;
    private readonly RuleOperationRow_Add.AddFill _addFill;
    private readonly string[] _valueTemplates;

    public ProcessorOperationRow_Add( RuleOperationRow_Add ruleCopy )
        : base( ruleCopy )
    {
        _addPosition = ruleCopy.Position;
        _addFill = ruleCopy.Fill;
        // There is one template per rule column, kept in rule order, and each is paired by
        // position with an output column when filling.
        _valueTemplates = ruleCopy.RowColumns.Select( col => col.ValueTemplate ).ToArray( );
    }

    /// <inheritdoc/>
    public override void ProcessRows( IProcessorContext processorContext )
    {
        // The matches are copied into a list because inserting rows changes the output row
        // collection while the loop runs.
        List<Exchange.Stage.StageRow> listRows = [.. processorContext.MatchingRows( SelectorID )];
        if ( listRows.Count == 0 ) return;

        foreach ( Exchange.Stage.StageRow row in listRows )
        {
            var rowAdd = processorContext.Output.CreateRow( );
            // The index is looked up again for each row, because earlier insertions shift the
            // positions of later rows.
            int iOffEIndex = processorContext.Output.Rows.GetIndex( row );

            // Before puts the new row at the source row's index, which pushes the source row down
            // one place. After puts it at index + 1.
            switch ( _addPosition )
            {
                case RuleOperationRow_Add.AddPosition.Before:
                    processorContext.Output.Rows.Insert( iOffEIndex, rowAdd );
                    break;
                case RuleOperationRow_Add.AddPosition.After:
                    processorContext.Output.Rows.Insert( iOffEIndex + 1, rowAdd );
                    break;
            }

            if ( _addFill == RuleOperationRow_Add.AddFill.Clone )
            {
                rowAdd.CopyFrom( row );
            }

            // Templates and output columns are paired by position, and pairing stops at the
            // shorter of the two. For example, 3 templates and 5 columns fill only columns 0 to 2.
            if ( _addFill == RuleOperationRow_Add.AddFill.Values )
            {
                DataColumn col;
                for ( int j = 0; j < _valueTemplates.Length && j < processorContext.OutputColumns.Count; j++ )
                {
                    col = processorContext.OutputColumns[j];
                    rowAdd[col] = ProcessNewName( processorContext, col, _valueTemplates[j] );
                }
            }

            //
            // Cell Monitoring
            if ( processorContext.Monitor != null )
            {
                processorContext.Monitor.AddRowChange( rowAdd, this );
            }

            processorContext.LogTarget?.WriteInformation( $"Added {_addPosition} {processorContext.Index}", Name, "Row Change" );
        }
    }

    private string ProcessNewName( IProcessorContext processorContext, DataColumn columnSource, string newNameTemplate )
    {
        //
        // Setup context.
        processorContext.UpdateColumn( columnSource );

        // The column is set in the context first, so that tokens in the template resolve against
        // that column rather than the previous one.
        return processorContext.Processor.ResolveStringTokens( newNameTemplate, string.Empty );
   }
}
