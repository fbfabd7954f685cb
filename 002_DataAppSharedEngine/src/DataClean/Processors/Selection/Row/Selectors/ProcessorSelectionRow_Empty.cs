/*
 * Row selector that treats a row as matching when all the destination columns picked by its column
 * selector are blank, and names the row's group from that outcome.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors
{
  public class ProcessorSelectionRow_Empty : ProcessorSelectionRow_Base
  {
    private readonly System.Guid _selectorIDColumn;
    private readonly string _groupEmptyName;
    private readonly string _groupFilledName;

    public ProcessorSelectionRow_Empty(RuleSelectionRow_Empty ruleCopy)
      : base(ruleCopy)
    {
      _selectorIDColumn = ruleCopy.ColumnSelectorID;
      _groupEmptyName = ruleCopy.GroupEmptyName;
      _groupFilledName = ruleCopy.GroupFilledName;
    }

    /// <summary>
    /// Goes through IsRowMatch, so inversion and the cached result apply: with InvertSelection on,
    /// an empty row yields false and gets the filled group name.
    /// </summary>
    public override string MakeGroupName(IProcessorContext processorContext, ITextRow row)
    {
      if (IsRowMatch(processorContext, row))
        return _groupEmptyName;

      return _groupFilledName;
    }

    /// <summary>
    /// A single non-empty cell ends the loop with false. If the selector picks no columns at all,
    /// the row counts as empty and true is returned.
    /// </summary>
    protected override bool _IsRowMatch(IProcessorContext processorContext, ITextRow row)
    {
      foreach (var dstCol in processorContext.MatchingDestColumns(_selectorIDColumn))
      {
        string strValue = row[dstCol];

        if (!string.IsNullOrEmpty(strValue))
          return false;
      }

      return true;
    }
  }
}
