/*
 * Defines the column rule that deletes the selected column. It has no settings beyond the base
 * selector, so the copy constructor only defers to the base, and the inherited CanExecute requires
 * a non-empty selector ID. CreateProcessor hands the rule to ProcessorOperationColumn_Delete.
 */
using System.Xml.Serialization;

using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules
{
	public class RuleOperationColumn_Delete : RuleOperationColumn_Base
	{
		#region << Constructors >>
		public RuleOperationColumn_Delete()
		{
		}
		private RuleOperationColumn_Delete(RuleOperationColumn_Delete ruleCopy) : base(ruleCopy)
		{
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public override RuleTypeOperatorColumn RuleType => RuleTypeOperatorColumn.Delete;
		[XmlIgnore]
		public override string TypeName => "Delete Column";
		#endregion

		#region Public Methods
		public override object Clone()
		{
			return new RuleOperationColumn_Delete(this);
		}
		public override Processor_Base CreateProcessor()
		{
			return new ProcessorOperationColumn_Delete(this);
		}
		#endregion
	}
}
