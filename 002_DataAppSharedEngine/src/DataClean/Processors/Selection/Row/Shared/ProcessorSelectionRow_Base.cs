/*
 * Row-selection base that adds a group-name flag and wraps the subclass test in inversion and a
 * one-result cache.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared
{
  public abstract class ProcessorSelectionRow_Base : ProcessorSelection_Base, IRowSelector
  {
    private readonly bool _setGroupName;
    /// <summary>
    /// Null means nothing is cached yet; the first IsRowMatch call sets it and only ResetState
    /// clears it.
    /// </summary>
    private bool? _rowMatch;

    protected ProcessorSelectionRow_Base(RuleSelectionRow_Base ruleUse)
      : base(ruleUse)
    {
      _setGroupName = ruleUse.SetGroupName;
    }

    public bool SetGroupName
    {
      get { return _setGroupName; }
    }

    /// <summary>
    /// The first call computes the subclass result, applies InvertSelection and stores it. Every
    /// later call returns that stored value, whatever row is passed, until ResetState runs.
    /// </summary>
    public bool IsRowMatch(IProcessorContext processorContext, ITextRow row)
    {
      if (_rowMatch == null)
        _rowMatch = ApplyInvert(_IsRowMatch(processorContext, row));

      return _rowMatch.Value;
    }

    public abstract string MakeGroupName(IProcessorContext processorContext, ITextRow row);

    protected abstract bool _IsRowMatch(IProcessorContext processorContext, ITextRow row);

    internal void ResetState()
    {
      _rowMatch = null;
    }
  }
}
