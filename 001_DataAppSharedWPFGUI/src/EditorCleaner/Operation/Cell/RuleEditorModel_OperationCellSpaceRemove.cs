/*
 * Adapts a space-remove cell rule to the shared editor base; the constructor and disposal only
 * forward to RuleEditorModel_Base.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Common;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellSpaceRemove
        : RuleEditorModel_Base<RuleOperationCell_SpaceRemove>
    {
        public RuleEditorModel_OperationCellSpaceRemove(
            ICleanerContainer documentContainer, RuleOperationCell_SpaceRemove ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
