/*
 * Editor view model for a change-case cell rule; it adds no state of its own, so the rule and its
 * change handling come entirely from RuleEditorModel_Base.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

	public class RuleEditorModel_OperationCellChangeCase
		: RuleEditorModel_Base<RuleOperationCell_ChangeCase>
	{
		public RuleEditorModel_OperationCellChangeCase(ICleanerContainer documentContainer, RuleOperationCell_ChangeCase ruleEdit)
			: base(documentContainer, ruleEdit)
		{
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}
	}
}
