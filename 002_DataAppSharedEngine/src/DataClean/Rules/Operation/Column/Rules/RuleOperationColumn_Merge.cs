/*
 * Defines a column rule that merges columns into one new column named from a template, with a
 * separator string that defaults to "-". Changing the template re-evaluates executability, because
 * CanExecute needs a non-blank template as well as the base's selector. The separator setter only
 * notifies. Clone copies both settings, and CreateProcessor hands off to
 * ProcessorOperationColumn_Merge.
 */
using System.Xml.Serialization;

using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.Scripting.Token.Constant;

using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules
{
	public class RuleOperationColumn_Merge : RuleOperationColumn_Base
	{
		private string _newNameTemplate;
		private string _columnSeparator = "-";

		#region << Constructors >>
		public RuleOperationColumn_Merge()
		{
			// The default template is built from the enum member's name, giving the text "Merge".
			_newNameTemplate = TokenNameClean.MakeColumnTemplate(nameof(RuleTypeOperatorColumn.Merge));
		}
		private RuleOperationColumn_Merge(RuleOperationColumn_Merge ruleCopy) : base(ruleCopy)
		{
			_newNameTemplate = ruleCopy.NewNameTemplate;
			_columnSeparator = ruleCopy.ColumnSeparator;
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public override RuleTypeOperatorColumn RuleType => RuleTypeOperatorColumn.Merge;
		public override string TypeName => "Merge Columns";
		#endregion

		public string NewNameTemplate
		{
			get => _newNameTemplate;
			set
			{
				// Executability is refreshed only when the template actually changes.
				if (this.SetAndNotifyChanging(ref _newNameTemplate, value, nameof(NewNameTemplate), NotifyChanging))
					RefreshExecutable();
			}
		}
		public string ColumnSeparator
		{
			get => _columnSeparator;
			// CanExecute never reads the separator, so changing it does not refresh executability.
			set => this.SetAndNotifyChanging(ref _columnSeparator, value, nameof(ColumnSeparator), NotifyChanging);
		}

		#region Public Methods
		public override bool CanExecute()
		{
			// A whitespace-only template blocks execution just as a null one does.
			return !string.IsNullOrWhiteSpace(_newNameTemplate) && base.CanExecute();
		}
		public override object Clone()
		{
			return new RuleOperationColumn_Merge(this);
		}
		public override Processor_Base CreateProcessor()
		{
			return new ProcessorOperationColumn_Merge(this);
		}
		#endregion
	}
}
