/*
 * Keeps the row operation rules of a DataCleanRules set. The copy constructor adds a clone of each
 * source rule made with CloneKeepID, then calls ChangeCountReset once all the clones have been
 * added.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared {
    public class RuleOperationRowCollection : RuleOperationCollection_Base<RuleOperationRow_Base> {
        internal RuleOperationRowCollection(DataCleanRules rsOwner) : base(rsOwner) { }
        internal RuleOperationRowCollection(DataCleanRules rsOwner, RuleOperationRowCollection rulesCopy) : base(rsOwner) {
            foreach (var ruleBase in rulesCopy) {
                Add((RuleOperationRow_Base)ruleBase.CloneKeepID());
            }
            ChangeCountReset();
        }
    }
}
