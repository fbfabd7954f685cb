/*
 * Ordered collection of column selectors in a rule set. The copy constructor fills it with clones
 * that keep their IDs and then resets change tracking. The add filter allows at most one
 * select-all column rule and leaves every other type to the base filter.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared
{
    public class RuleSelectionColumnCollection
        : RuleSelectionCollection_Base<RuleSelectionColumn_Base>
    {

        #region Standard

        internal RuleSelectionColumnCollection(DataCleanRules rsOwner)
            : base(rsOwner)
        {
        }

        /// <summary>
        /// CloneKeepID keeps each rule's ID, so the copied rules can be matched to their sources by
        /// ID.
        /// </summary>
        internal RuleSelectionColumnCollection(DataCleanRules rsOwner, RuleSelectionColumnCollection rulesCopy)
            : base(rsOwner)
        {

            foreach (RuleSelectionColumn_Base ruleSel in rulesCopy)
            {
                Add((RuleSelectionColumn_Base)ruleSel.CloneKeepID());
            }

            // Setup comparison-based change detection
            ResetChanges();
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// A second RuleSelectionColumn_All is refused: IndexOf returns -1 only when none is
        /// present yet.
        /// </summary>
        protected override bool OnAddFilter(RuleSelectionColumn_Base item)
        {

            if (item is RuleSelectionColumn_All)
            {
                return (IndexOf(find => find is RuleSelectionColumn_All) == -1);
            }

            return base.OnAddFilter(item);
        }

        #endregion

    }

}
