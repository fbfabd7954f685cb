/*
 * Adapts a text-remove cell rule to the shared editor base; the constructor and disposal only
 * forward to RuleEditorModel_Base, adding no properties.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellTextRemove
        : RuleEditorModel_Base<RuleOperationCell_TextRemove>
    {
        public RuleEditorModel_OperationCellTextRemove(
            ICleanerContainer documentContainer, RuleOperationCell_TextRemove ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
