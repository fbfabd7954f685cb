/*
 * Abstract base for collections of operation rules: it limits items to RuleOperation_Base and
 * hands the rule root unchanged to CleanRuleCollection_Base, adding no behaviour of its own.
 */
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Shared
{

    public abstract class RuleOperationCollection_Base<TItem>
        : CleanRuleCollection_Base<TItem> where TItem : RuleOperation_Base
    {

        #region Standard

        /// <summary>
        /// Being internal, only code in this assembly can build these collections.
        /// </summary>
        internal RuleOperationCollection_Base(ICleanRuleRoot ruleRoot)
            : base(ruleRoot)
        {
        }

        #endregion

    }

}
