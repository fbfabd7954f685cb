/*
 * Splits text in the selected columns across several rows. For each row matched by the row
 * selector, every non-empty value in each split column is broken into pieces. The first piece
 * stays in the source row, and each later piece goes into the row below it. A row is inserted only
 * when a piece index goes beyond the rows already added for that source row, so several split
 * columns share the same added rows. Split columns are resolved on first use and cached for the
 * life of the processor.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Text.Splitter.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;

/// <summary>
/// Provides en ability to split text across multiple rows.
/// </summary>
public class ProcessorOperationRow_Split : ProcessorOperationRow_Base
{
    private readonly Guid _columnSelectorID;
    private readonly ISplitterToken _textSplitter;
    private readonly RuleOperationRow_Split.AddFill _addFill;
    /// <summary>
    /// Both fields stay null until CheckResources first runs, and after that they are never
    /// cleared.
    /// </summary>
    private List<DataColumn>? _splitColumns;
    private HashSet<uint>? _splitColumnIDs;

    public ProcessorOperationRow_Split( RuleOperationRow_Split ruleCopy )
        : base( ruleCopy )
    {
        _columnSelectorID = ruleCopy.ColumnSelectorID;
        _textSplitter = ruleCopy.CreateSplitter( );
        _addFill = ruleCopy.Fill;
    }

    /// <inheritdoc/>
    public override void ProcessRows( IProcessorContext processorContext )
    {
        List<Exchange.Stage.StageRow> listRows = [.. processorContext.MatchingRows( SelectorID )];
        if ( listRows.Count == 0 || ! CheckResources( processorContext ) ) return;

        for ( int i = 0; i < listRows.Count; i++ )
        {
            Exchange.Stage.StageRow row = listRows[i];
            // The index is looked up per row, because rows inserted for earlier matches push later
            // rows down.
            int iRowIndex = processorContext.Output.Rows.GetIndex( row );

            // This counts the rows added below the current source row and is shared by all of its
            // split columns.
            int iSplitID = 0;
            foreach ( DataColumn columnSplit in _splitColumns! )
            {
                string value = row[columnSplit];
                if ( string.IsNullOrEmpty( value ) ) continue;
                
                int j = 0;
                foreach ( string strSplit in _textSplitter.Split( value ) )
                {
                    Exchange.Stage.StageRow rowToFill;
                    // Example: column A splits into 3 pieces. Piece 0 goes into the source row,
                    // and pieces 1 and 2 each insert a row, leaving iSplitID at 2. If column B
                    // then splits into 2 pieces, its piece 1 reuses the row at index + 1.
                    if ( j > 0 && j > iSplitID )
                    {
                        rowToFill = processorContext.Output.CreateRow();
                        processorContext.Output.Rows.Insert( iRowIndex + j, rowToFill);
                        if ( _addFill == RuleOperationRow_Split.AddFill.Clone )
                        {
                            // The clone receives the split column ID set along with the source
                            // row.
                            rowToFill.CopyFrom( row, _splitColumnIDs! );
                        }

                        //
                        // Cell Monitoring
                        processorContext.Monitor?.AddRowChange( rowToFill, this );
                        iSplitID++;
                    }
                    else
                    {
                        rowToFill = processorContext.Output.Rows[iRowIndex + j];
                    }

                    rowToFill[columnSplit] = strSplit;
                    processorContext.Monitor?.AddCellChange( columnSplit, rowToFill, this );
                    j++;
                }
            }
            // iSplitID here counts only the added rows, not including the source row.
            processorContext.LogTarget?.WriteInformation( $"Split {processorContext.Index + 1} into {iSplitID}", Name, "Row Change" );
        }
    }

    private bool CheckResources( IProcessorContext processorContext )
    {
        if ( _splitColumns == null )
        {
            _splitColumns = [.. processorContext.MatchingDestColumns( _columnSelectorID )];
            _splitColumnIDs = new HashSet<uint>( _splitColumns.Select( col => col.ID ) );
        }

        // Returns false when the column selector matches no columns, and in that case ProcessRows
        // does nothing.
        return _splitColumns.Count > 0;
    }
}
