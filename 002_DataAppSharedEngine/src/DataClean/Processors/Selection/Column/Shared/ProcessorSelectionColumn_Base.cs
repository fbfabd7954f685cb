using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Shared;

/// <summary>
/// Abstract implementation of column-selection processors.
/// </summary>
public abstract class ProcessorSelectionColumn_Base : ProcessorSelection_Base, IColumnSelector
{

    /// <summary>
    /// Initializes a new instance of the <see cref="ProcessorSelectionColumn_Base"/> class.
    /// </summary>
    /// <param name="ruleUse">The rule use.</param>
    protected ProcessorSelectionColumn_Base( RuleSelection_Base ruleUse )
        : base( ruleUse )
    {
    }

    /// <summary>
    /// Determines whether the column matches selection.
    /// </summary>
    /// <param name="processorContext">The processor context.</param>
    /// <param name="column">The column.</param>
    /// <returns>Flag indicating a match.</returns>
    public abstract bool IsColumnMatch( IProcessorContext processorContext, IDataColumn column );

    /// <summary>
    /// Resets the selection matching state to before results had been matched. called to
    /// allow the matching process to be retested against changed data.
    /// </summary>
    public abstract void Reset( );

}
