/*
 * Selects a contiguous run of columns. The run starts at the first column matched by the from
 * marker and ends at the first column after that which matches the to marker. The selected IDs are
 * resolved lazily from the output columns, cached until Reset, and passed through the base
 * inversion.
 */
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Selectors;

/// <summary>
/// Allows selection to range of contiguous colum names.
/// </summary>
public class ProcessorSelectionColumn_Range : ProcessorSelectionColumn_Base
{
    private readonly ColumnMarkerProc _fromColumnMarker;
    private readonly ColumnMarkerProc _toColumnMarker;
    private HashSet<uint>? _setColumnIds;

    public ProcessorSelectionColumn_Range( RuleSelectionColumn_Range ruleCopy )
        : base( ruleCopy )
    {
        _fromColumnMarker = new ColumnMarkerProc( ruleCopy.FromColumn, true );
        _toColumnMarker = new ColumnMarkerProc( ruleCopy.ToColumn, false );
    }

    /// <inheritdoc/>
    public override bool IsColumnMatch( IProcessorContext processorContext, IDataColumn column )
    {
        // The set is resolved once per reset from the current output columns.
        if ( _setColumnIds == null )
        {
            ResolveColumns( processorContext.Output.Columns );
        }

        return ApplyInvert( _setColumnIds!.Contains( column.ID ) );
    }

    /// <summary>Resets the selection matching state to before results had been matched.</summary>
    public override void Reset( )
    {
        _setColumnIds = null;
    }

    /// <summary>Resolve column selections to explicitly selected columns.</summary>
    /// <param name="columnCollection">The column collection.</param>
    private void ResolveColumns( IDataColumnCollection columnCollection )
    {
        // If no column matches the from marker, the set stays empty. If no column matches the to
        // marker, the run extends to the last column.
        int iIndex = 0;
        bool isFound = false;

        _setColumnIds = new HashSet<uint>( );
        while ( iIndex < columnCollection.Count )
        {
            IDataColumn column = columnCollection[iIndex];
            if ( isFound )
            {
                _setColumnIds.Add( column.ID );

                // The to marker is checked only after the column has been added, so the end column
                // is included in the range.
                if ( _toColumnMarker.IsMatch( column ) ) return;
            }
            else if ( _fromColumnMarker.IsMatch( column ) )
            {
                // Stepping back makes the loop revisit the from column with isFound set, so that
                // column is added too. If it also matches the to marker, the range is that single
                // column.
                iIndex--;
                isFound = true;
            }
            iIndex++;
        }
    }

}
