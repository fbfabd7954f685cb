/*
 * Adds the rule's invert-selection setting to the processor base, plus a helper that flips a match
 * result when that setting is on (true becomes false and false becomes true).
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Shared
{
  public abstract class ProcessorSelection_Base : Processor_Base
  {
    private readonly bool _invertSelection;

    protected ProcessorSelection_Base(RuleSelection_Base ruleUse)
      : base(ruleUse)
    {
      _invertSelection = ruleUse.InvertSelection;
    }

    public bool InvertSelection
    {
      get { return _invertSelection; }
    }

    protected bool ApplyInvert(bool rowMatch)
    {
      return _invertSelection ? !rowMatch : rowMatch;
    }
  }
}
