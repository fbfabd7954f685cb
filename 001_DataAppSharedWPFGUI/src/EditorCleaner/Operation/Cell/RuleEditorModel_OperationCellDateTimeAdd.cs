/*
 * Editor view model for a date-time-add cell rule that offers the rule's Source, Step and Format
 * enums as display lists for pickers, plus one derived flag. When the rule reports a change to
 * Source, OnRuleChanged raises DateStartIsEnabled again so a bound start-date field follows the
 * chosen source.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
	using WelmeLio.Core.MVVM.Extensions;
	using WelmeLio.Core.Text.Common;
	using System.Collections.Generic;

	public class RuleEditorModel_OperationCellDateTimeAdd
		: RuleEditorModel_Base<RuleOperationCell_DateTimeAdd>
	{
		public RuleEditorModel_OperationCellDateTimeAdd(ICleanerContainer documentContainer, RuleOperationCell_DateTimeAdd ruleEdit)
			: base(documentContainer, ruleEdit)
		{
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}

		/// <summary>
		/// True only when the rule's Source is FromCell; every other source value disables the
		/// start field.
		/// </summary>
		public bool DateStartIsEnabled
		{
			get
			{
				return Rule.Source == RuleOperationCell_DateTimeAdd.DateSource.FromCell;
			}
		}

		public IEnumerable<ListEntry<RuleOperationCell_DateTimeAdd.DateSource>> DateSources
		{
			get
			{
				return Enum<RuleOperationCell_DateTimeAdd.DateSource>.GetDisplayList();
			}
		}

		public IEnumerable<ListEntry<RuleOperationCell_DateTimeAdd.Step>> StepTypes
		{
			get
			{
				return Enum<RuleOperationCell_DateTimeAdd.Step>.GetDisplayList();
			}
		}

		public IEnumerable<ListEntry<RuleOperationCell_DateTimeAdd.Format>> Formats
		{
			get
			{
				return Enum<RuleOperationCell_DateTimeAdd.Format>.GetDisplayList();
			}
		}

		/// <summary>
		/// Raises DateStartIsEnabled first, then passes every property name on to the base handler.
		/// </summary>
		protected override void OnRuleChanged(string propertyName)
		{
			if (propertyName == "Source")
			{
				this.RaisePropertyChanged(nameof(DateStartIsEnabled));
			}
			base.OnRuleChanged(propertyName);
		}
	}
}
