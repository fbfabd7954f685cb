/*
 * Editor view model for a text-format cell rule that offers the rule's format types as a display
 * list for a picker.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
	using WelmeLio.Core.Text.Common;
	using System.Collections.Generic;

	public class RuleEditorModel_OperationCellTextFormat
		: RuleEditorModel_Base<RuleOperationCell_TextFormat>
	{
		public RuleEditorModel_OperationCellTextFormat(ICleanerContainer documentContainer, RuleOperationCell_TextFormat ruleEdit)
			: base(documentContainer, ruleEdit)
		{
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}

		/// <summary>
		/// The list is fetched from the FormatType enum's display list again on every read of this
		/// property.
		/// </summary>
		public IEnumerable<ListEntry<RuleOperationCell_TextFormat.FormatType>> FormatTypes
		{
			get
			{
				return Enum<RuleOperationCell_TextFormat.FormatType>.GetDisplayList();
			}
		}

		protected override void OnRuleChanged(string propertyName)
		{
		}
	}
}
