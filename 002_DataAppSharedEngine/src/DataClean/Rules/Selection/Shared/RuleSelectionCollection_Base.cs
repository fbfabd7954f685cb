/*
 * Narrows the rule collection to selection rules; list behaviour and root notifications all come
 * from the base, given the same root.
 */
using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Shared
{
	public abstract class RuleSelectionCollection_Base<TItem> : CleanRuleCollection_Base<TItem>
        where TItem : RuleSelection_Base
    {
        #region Constructor
        internal RuleSelectionCollection_Base(ICleanRuleRoot ruleRoot)
            : base(ruleRoot)
        {
        }
        #endregion
    }
}
