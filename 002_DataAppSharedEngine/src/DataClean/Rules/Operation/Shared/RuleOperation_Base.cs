/*
 * Abstract base for operation rules, layered on CleanRule_Base. Besides the usual constructors it
 * lets subclasses ask the root of their rule tree to recount how often selectors are used.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.Engine.DataClean.Helper;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Shared
{

    public abstract class RuleOperation_Base
        : CleanRule_Base
    {

        #region Standard

        protected RuleOperation_Base()
        {
        }

        protected RuleOperation_Base(RuleOperation_Base ruleCopy)
            : base(ruleCopy)
        {
        }

        #endregion

        #region Methods

        /// <summary>
        /// GetRootElementFull finds the root; the null-conditional call skips the refresh when no
        /// root is returned, so a rule outside any tree does nothing here.
        /// </summary>
        protected void RefreshSelectorUsageCount()
            => this.GetRootElementFull()?.RefreshSelectorUsageCount();

        #endregion

    }

}
