using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;

/// <summary>
/// Allows of selection of the header row of the table.
/// </summary>
public class ProcessorSelectionRow_Header : ProcessorSelectionRow_Base
{
    public ProcessorSelectionRow_Header( RuleSelectionRow_Header ruleCopy )
        : base( ruleCopy )
    {
    }

    /// <inheritdoc/>
    /// <remarks>
    /// For most cases this del returns back to the selector string-callback, unless no string-callback
    /// is defined.<br/>
    /// When no selector string-callback is defined the default processing is the empty string.<br/>
    /// </remarks>
    public override string MakeGroupName( IProcessorContext processorContext, ITextRow row )
    {
        // The header row is never matched by filtering here, so it has no group name.
        _ = processorContext; // Supress unused warning

        return string.Empty;
    }

    /// <summary>
    /// Determines whether the row matches selection.
    /// </summary>
    /// <param name="processorContext">The processor context.</param>
    /// <param name="row">The row.</param>
    /// <returns>Flag indicating a match.</returns>
    protected override bool _IsRowMatch( IProcessorContext processorContext, ITextRow row )
    {
        _ = processorContext; // Supress unused warning
        _ = row; // Supress unused warning

        // Always false, so no data row is ever selected by this selector.
        return false;
    }

}
