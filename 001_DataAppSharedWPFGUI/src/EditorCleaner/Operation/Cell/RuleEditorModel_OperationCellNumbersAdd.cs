/*
 * Adapts a numbers-add cell rule to the shared editor base; the constructor and disposal only pass
 * through, so all editing comes from RuleEditorModel_Base.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellNumbersAdd
        : RuleEditorModel_Base<RuleOperationCell_NumbersAdd>
    {
        public RuleEditorModel_OperationCellNumbersAdd(
            ICleanerContainer documentContainer, RuleOperationCell_NumbersAdd ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        /// <summary>
        /// Has no resources of its own to release; disposal is left entirely to the base class.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
