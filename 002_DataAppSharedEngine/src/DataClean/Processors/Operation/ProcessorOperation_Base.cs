using DataApp.Shared.Engine.DataClean.Rules;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation;

/// <summary>
/// Generic operation table processor abstract implementation.
/// </summary>
public abstract class ProcessorOperation_Base : Processor_Base
{
    /// <summary>
    /// Shared base for operation processors. It only passes the rule on.
    /// </summary>
    protected ProcessorOperation_Base( CleanRule_Base ruleUse )
        : base( ruleUse )
    {
    }
}
