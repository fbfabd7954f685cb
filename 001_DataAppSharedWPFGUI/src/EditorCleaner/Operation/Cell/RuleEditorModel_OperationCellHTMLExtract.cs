/*
 * Editor view model for an HTML extract cell rule; it adds nothing to RuleEditorModel_Base, whose
 * rule binding and change handling it uses unchanged.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

	public class RuleEditorModel_OperationCellHTMLExtract
		: RuleEditorModel_Base<RuleOperationCell_HTMLExtract>
	{
		public RuleEditorModel_OperationCellHTMLExtract(ICleanerContainer documentContainer, RuleOperationCell_HTMLExtract ruleEdit)
			: base(documentContainer, ruleEdit)
		{
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}
	}
}
