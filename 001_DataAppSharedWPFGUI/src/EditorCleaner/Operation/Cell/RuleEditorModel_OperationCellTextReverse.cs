/*
 * Adapts a text-reverse cell rule to the shared editor base; the constructor and disposal only
 * forward to RuleEditorModel_Base, adding no properties.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellTextReverse
        : RuleEditorModel_Base<RuleOperationCell_TextReverse>
    {
        public RuleEditorModel_OperationCellTextReverse(
            ICleanerContainer documentContainer, RuleOperationCell_TextReverse ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
