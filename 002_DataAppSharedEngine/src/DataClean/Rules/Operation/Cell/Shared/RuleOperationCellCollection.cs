/*
 * Holds the cell operation rules for a DataCleanRules owner.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared
{
	public class RuleOperationCellCollection : RuleOperationCollection_Base<RuleOperationCell_Base>
	{
	//constructor
		internal RuleOperationCellCollection(DataCleanRules rsOwner) : base(rsOwner) { }
		
		internal RuleOperationCellCollection(DataCleanRules rsOwner, RuleOperationCellCollection rulesCopy) : base(rsOwner) {
			// CloneKeepID makes each copy keep its source rule's ID. ChangeCountReset runs only
			// after all copies have been added.
			foreach(RuleOperationCell_Base rule in rulesCopy) { Add((RuleOperationCell_Base)rule.CloneKeepID()); }
			ChangeCountReset();
		}
		
	}
}
