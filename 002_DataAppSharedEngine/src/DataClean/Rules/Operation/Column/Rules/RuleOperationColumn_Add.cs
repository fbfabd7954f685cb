/*
 * Defines the column rule that adds new columns. The columns are described by an
 * AddColumnCollection that the rule owns, and the rule needs no column selector. It can run only
 * when at least one entry has a non-empty column name. A copy gets its own collection rebuilt from
 * the source entries, and processing is handed to ProcessorOperationColumn_Add.
 */
using System;
using System.Linq;
using System.Xml.Serialization;

using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;

using WelmeLio.Core.Text.Extensions;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules
{
	public class RuleOperationColumn_Add : RuleOperationColumn_Base
	{
		private readonly AddColumnCollection _addColumnCollection;

		#region << Constructors >>
		public RuleOperationColumn_Add()
		{
			// Passing this makes the rule the collection's parent, so changes to the collection
			// call back RefreshExecutable on this rule.
			_addColumnCollection = new AddColumnCollection(this);
		}
		private RuleOperationColumn_Add(RuleOperationColumn_Add ruleCopy) : base(ruleCopy)
		{
			// The copy builds new entries owned by the new collection rather than sharing the
			// source's entries.
			_addColumnCollection = new AddColumnCollection(this, ruleCopy._addColumnCollection);
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public override RuleTypeOperatorColumn RuleType => RuleTypeOperatorColumn.Add;
		[XmlIgnore]
		public override bool NeedsColumnSelector => false;
		public override string TypeName => "Add Column(s)";
		public AddColumnCollection AddColumns => _addColumnCollection;
		#endregion

		#region Public Methods
		public override bool CanExecute()
		{
			// Entries with a null or empty ColumnName are not counted. For example, one named
			// entry and one blank entry give a count of 1, which passes; the base check is true
			// here because NeedsColumnSelector is false.
			return _addColumnCollection.Count(col => !string.IsNullOrEmpty(col.ColumnName)) > 0 && base.CanExecute();
		}
		public override object Clone()
		{
			return new RuleOperationColumn_Add(this);
		}
		public override Processor_Base CreateProcessor()
		{
			return new ProcessorOperationColumn_Add(this);
		}
		#endregion

		/// <summary>
		/// While the rule is attached to a root, any selector ID assigned to it is turned into
		/// Guid.Empty.
		/// </summary>
		protected override Guid CleanSelector(ICleanRuleRoot rootElement, Guid selectorID)
		{
			return Guid.Empty;
		}
	}
}
