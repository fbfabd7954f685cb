/*
 * Backs the editor for a delete-column rule. It adds nothing to the base class, whose constructor
 * and disposal handle the container and rule passed in.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public class RuleEditorModel_OperationColumnDelete : RuleEditorModel_Base<RuleOperationColumn_Delete>
    {
		// Constructors **********************************************
		public RuleEditorModel_OperationColumnDelete(ICleanerContainer documentContainer, RuleOperationColumn_Delete ruleEdit)
			: base(documentContainer, ruleEdit) { }

		// Managed Disposal ******************************************
		protected override void DisposeObject() => base.DisposeObject();
	}
}
