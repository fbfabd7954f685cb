/*
 * View model for the NumbersRemove cell rule editor. It adds nothing to RuleEditorModel_Base: it
 * passes the container and rule to the base constructor and leaves disposal to the base.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditor_OperationCellNumbersRemoveModel : RuleEditorModel_Base<RuleOperationCell_NumbersRemove>
    {
        public RuleEditor_OperationCellNumbersRemoveModel(ICleanerContainer documentContainer, RuleOperationCell_NumbersRemove ruleEdit) : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

    }

}
