/*
 * Holds the column operation rules owned by a DataCleanRules. The copy constructor fills it with
 * CloneKeepID clones of the source rules and then calls ChangeCountReset.
 */
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared
{
	public class RuleOperationColumnCollection : RuleOperationCollection_Base<RuleOperationColumn_Base>
	{
		#region << Constructors >>
		internal RuleOperationColumnCollection(DataCleanRules rsOwner) : base(rsOwner)
		{
		}
		internal RuleOperationColumnCollection(DataCleanRules rsOwner, RuleOperationColumnCollection rulesCopy) : base(rsOwner)
		{
			foreach (RuleOperationColumn_Base cur in rulesCopy)
				Add((RuleOperationColumn_Base)cur.CloneKeepID());

			ChangeCountReset();
		}
		#endregion
	}
}
