/*
 * Selects the columns matched by any of the rule's column markers. The markers are built once. The
 * matching column IDs are resolved lazily from the output columns on the first match call and
 * cached until Reset. The result then goes through the base inversion.
 */
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Selectors;

/// <summary>
/// Allows explicit marking of columns for selection.
/// </summary>
public class ProcessorSelectionColumn_List : ProcessorSelectionColumn_Base
{
    private readonly ColumnMarkerProc[] _columnMarkers;
    /// <summary>
    /// This is null until the first match call, and Reset sets it back to null so that changed
    /// columns can be resolved again.
    /// </summary>
    private HashSet<uint>? _setColumnIds;

    public ProcessorSelectionColumn_List( RuleSelectionColumn_List ruleCopy )
        : base( ruleCopy )
    {
        _columnMarkers = ruleCopy.Columns.Select( col => new ColumnMarkerProc( col, false ) ).ToArray( );
    }

    /// <inheritdoc/>
    public override bool IsColumnMatch( IProcessorContext processorContext, IDataColumn column )
    {
        // Resolution happens once per reset, not once per column tested.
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
        _setColumnIds = new HashSet<uint>( );
        foreach ( ColumnMarkerProc columnMarker in _columnMarkers )
        {
            // The union keeps each ID once, even when several markers match the same column.
            _setColumnIds.UnionWith( columnCollection.Where( col => columnMarker.IsMatch( col ) ).Select( col => col.ID ) );
        }
    }

}
