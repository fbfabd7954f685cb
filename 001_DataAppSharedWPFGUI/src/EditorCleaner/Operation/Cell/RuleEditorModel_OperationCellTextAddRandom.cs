/*
 * Adapts a random-text-add cell rule to the shared editor base; the constructor and disposal only
 * forward to RuleEditorModel_Base, adding no properties.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellTextAddRandom
        : RuleEditorModel_Base<RuleOperationCell_TextAddRandom>
    {
        public RuleEditorModel_OperationCellTextAddRandom(
            ICleanerContainer documentContainer, RuleOperationCell_TextAddRandom ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
