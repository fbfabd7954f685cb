/*
 * Ordered collection of row selectors in a rule set. The copy constructor fills it with ID-keeping
 * clones and then resets change tracking. The add filter allows at most one header selector and at
 * most one select-all selector, and leaves every other type to the base filter.
 */
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared
{
    public class RuleSelectionRowCollection
        : RuleSelectionCollection_Base<RuleSelectionRow_Base>
    {

        #region Standard

        internal RuleSelectionRowCollection(DataCleanRules rsOwner)
            : base(rsOwner)
        {
        }

        /// <summary>
        /// CloneKeepID keeps each rule's ID, so the copied rules can be matched to their sources by
        /// ID.
        /// </summary>
        internal RuleSelectionRowCollection(DataCleanRules rsOwner, RuleSelectionRowCollection rulesCopy)
            : base(rsOwner)
        {

            foreach (RuleSelectionRow_Base ruleSel in rulesCopy)
            {
                Add((RuleSelectionRow_Base)ruleSel.CloneKeepID());
            }

            // Setup comparison-based change detection
            ResetChanges();
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// A second Header or All selector is refused, since IndexOf returns -1 only when none of
        /// that type is present yet.
        /// </summary>
        protected override bool OnAddFilter(RuleSelectionRow_Base item)
        {

            if (item is RuleSelectionRow_Header)
            {
                return (IndexOf(find => find is RuleSelectionRow_Header) == -1);
            }

            if (item is RuleSelectionRow_All)
            {
                return (IndexOf(find => find is RuleSelectionRow_All) == -1);
            }

            return base.OnAddFilter(item);
        }

        #endregion

    }

}
