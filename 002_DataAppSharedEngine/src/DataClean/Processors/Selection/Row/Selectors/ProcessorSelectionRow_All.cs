/*
 * Row selector that accepts every row and can split rows into numbered groups of a fixed size,
 * based on the context's Index.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors
{
  public class ProcessorSelectionRow_All : ProcessorSelectionRow_Base
  {
    private readonly int _groupBlockSize;

    public ProcessorSelectionRow_All(RuleSelectionRow_All ruleCopy)
      : base(ruleCopy)
    {
      _groupBlockSize = ruleCopy.GroupBlockSize;
    }

    /// <summary>
    /// Integer division picks the block: with a block size of 100, Index 0 to 99 gives "0001" and
    /// Index 250 gives "0003". A block size of 0 turns grouping off and returns an empty name.
    /// </summary>
    public override string MakeGroupName(IProcessorContext processorContext, ITextRow row)
    {
      if (_groupBlockSize == 0)
        return string.Empty;

      return string.Format("{0:0000}", processorContext.Index / _groupBlockSize + 1);
    }

    /// <summary>
    /// Always true here, but IsRowMatch in the base class can still flip it to false when
    /// InvertSelection is set.
    /// </summary>
    protected override bool _IsRowMatch(IProcessorContext processorContext, ITextRow row)
    {
      return true;
    }
  }
}
