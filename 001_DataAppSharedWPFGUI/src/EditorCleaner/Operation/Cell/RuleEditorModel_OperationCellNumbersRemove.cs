/*
 * Adapts a numbers-remove cell rule to the shared editor base with no extra view properties; the
 * constructor and disposal only forward to RuleEditorModel_Base.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellNumbersRemove
        : RuleEditorModel_Base<RuleOperationCell_NumbersRemove>
    {
        public RuleEditorModel_OperationCellNumbersRemove(
            ICleanerContainer documentContainer, RuleOperationCell_NumbersRemove ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
