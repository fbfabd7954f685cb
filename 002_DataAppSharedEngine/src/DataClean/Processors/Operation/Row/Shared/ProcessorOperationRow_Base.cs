using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using System;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;

/// <summary>
/// Abstract implementation of row-operation processors.
/// </summary>
public abstract class ProcessorOperationRow_Base : ProcessorOperation_Base
{
    private readonly Guid _selectorID;

    protected ProcessorOperationRow_Base( RuleOperationRow_Base ruleUse )
        : base( ruleUse )
    {
        // The operation acts only on rows picked by the selector with this ID.
        _selectorID = ruleUse.SelectorID;
    }

    /// <summary>
    /// Gets the ID of the row selector the operation applies to.
    /// </summary>
    protected Guid SelectorID => _selectorID;

    /// <summary>
    /// Applies the operation to the rows matched by the selector.
    /// </summary>
    /// <param name="processorContext">The processor context.</param>
    public abstract void ProcessRows( IProcessorContext processorContext );
}
