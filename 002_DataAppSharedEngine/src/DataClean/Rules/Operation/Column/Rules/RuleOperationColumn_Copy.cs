/*
 * Defines a column rule that copies the selected column into a new column named from a template,
 * with a position (Before or After) and a fill mode (Empty or Clone). Every setter raises change
 * notification through NotifyChanging. Only a change to the template re-evaluates executability,
 * because only the template feeds CanExecute. Clone copies all three settings, and CreateProcessor
 * hands the rule to ProcessorOperationColumn_Copy.
 */
using System.Xml.Serialization;

using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.Scripting.Token.Constant;

using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules
{
	public class RuleOperationColumn_Copy : RuleOperationColumn_Base
	{
		private string _newNameTemplate;
		private AddFill _addFill;
		/// <summary>
		/// Position defaults to After; _addFill starts at its first member, Empty.
		/// </summary>
		private AddPosition _addPosition = AddPosition.After;

		public enum AddFill
		{
			Empty,
			Clone
		}

		public enum AddPosition
		{
			Before,
			After,
		}

		#region << Constructors >>
		public RuleOperationColumn_Copy()
		{
			// The default name template is built from "Copy" by TokenNameClean.
			_newNameTemplate = TokenNameClean.MakeColumnTemplate("Copy");
		}
		private RuleOperationColumn_Copy(RuleOperationColumn_Copy ruleCopy) : base(ruleCopy)
		{
			_newNameTemplate = ruleCopy.NewNameTemplate;
			_addPosition = ruleCopy.Position;
			_addFill = ruleCopy.Fill;
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public override RuleTypeOperatorColumn RuleType => RuleTypeOperatorColumn.Copy;
		public override string TypeName => "Copy Column";
		#endregion

		public string NewNameTemplate
		{
			get => _newNameTemplate;
			set
			{
				// RefreshExecutable runs only when the setter reports that the value changed.
				if (this.SetAndNotifyChanging(ref _newNameTemplate, value, nameof(NewNameTemplate), NotifyChanging))
					RefreshExecutable();
			}
		}

		public AddPosition Position
		{
			get => _addPosition;
			// Position and Fill are not read by CanExecute, so their setters only notify and never
			// refresh executability.
			set => this.SetAndNotifyChanging(ref _addPosition, value, nameof(Position), NotifyChanging);
		}
		public AddFill Fill
		{
			get => _addFill;
			set => this.SetAndNotifyChanging(ref _addFill, value, nameof(Fill), NotifyChanging);
		}

		#region Public Methods
		public override bool CanExecute()
		{
			// A null, empty or whitespace-only template blocks execution, and the base also
			// requires a selector ID.
			return !string.IsNullOrWhiteSpace(_newNameTemplate) && base.CanExecute();
		}
		public override object Clone()
		{
			return new RuleOperationColumn_Copy(this);
		}
		public override Processor_Base CreateProcessor()
		{
			return new ProcessorOperationColumn_Copy(this);
		}
		#endregion
	}
}
