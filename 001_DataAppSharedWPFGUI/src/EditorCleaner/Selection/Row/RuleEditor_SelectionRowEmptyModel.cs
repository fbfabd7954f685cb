/*
 * Editor view model for a RuleSelectionRow_Empty rule. The container and the rule go to
 * RuleEditorModel_Base in the constructor, and the class adds no state beyond what the base holds.
 */
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;


namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    public class RuleEditor_SelectionRowEmptyModel : RuleEditorModel_Base<RuleSelectionRow_Empty>
    {

        //******************

        public RuleEditor_SelectionRowEmptyModel(ICleanerContainer documentContainer, RuleSelectionRow_Empty ruleEdit) : base(documentContainer, ruleEdit)
        {

        }

        //******************

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        //********************

        protected override void OnRuleChanged(string propertyName)
        {
            // Rule property changes are forwarded to the base without extra handling here;
            // DisposeObject also defers entirely to the base.
            base.OnRuleChanged(propertyName);
        }
    }
}
