using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;

/// <summary>
/// Allows of selection of count-based range of rows between the Start and End count.
/// </summary>
public class ProcessorSelectionRow_Range : ProcessorSelectionRow_Base
{
    private readonly int? _startIndex;
    private readonly int? _endIndex;
    private readonly string _groupInsideName;
    private readonly string _groupOutsideName;

    public ProcessorSelectionRow_Range( RuleSelectionRow_Range ruleCopy )
        : base( ruleCopy )
    {
        // Rule indices count from 1 and the context index counts from 0. A rule start of 1 matches
        // context index 0.
        _startIndex = ( ruleCopy.StartIndex == null ) ? null : ruleCopy.StartIndex - 1;
        _endIndex = ( ruleCopy.EndIndex == null ) ? null : ruleCopy.EndIndex - 1;
        _groupInsideName = ruleCopy.GroupInsideName;
        _groupOutsideName = ruleCopy.GroupOutsideName;
    }

    /// <inheritdoc/>
    /// <remarks>
    /// For most cases this del returns back to the selector string-callback, unless no string-callback
    /// is defined.<br/>
    /// When no selector string-callback is defined the default processing result is:<br/>
    /// <c>
    /// if( within range ) {<br/>
    ///  return {rule GroupInsideName}<br/>
    ///  } else {<br/>
    ///  return {rule GroupOutsideName}<br/>
    /// </c>
    /// </remarks>
    public override string MakeGroupName( IProcessorContext processorContext, ITextRow row )
    {
        // Apply the selection matching for rows.
        if ( IsRowMatch( processorContext, row ) )
        {
            return _groupInsideName;
        }

        return _groupOutsideName;
    }

    /// <summary>
    /// Determines whether the row matches selection.
    /// </summary>
    /// <param name="processorContext">The processor context.</param>
    /// <param name="row">The row.</param>
    /// <returns>Flag indicating a match.</returns>
    protected override bool _IsRowMatch( IProcessorContext processorContext, ITextRow row )
    {
        _ = row; // Suppress unused param warning

        // With neither bound set, nothing matches. With only one bound set, the range is open on
        // the other side. Both bounds are inclusive.
        if ( _startIndex == null && _endIndex == null ) return false;

        if ( _startIndex == null ) return processorContext.Index <= _endIndex;
        if ( _endIndex == null ) return processorContext.Index >= _startIndex;

        return ( processorContext.Index >= _startIndex ) && ( processorContext.Index <= _endIndex );
    }

}
