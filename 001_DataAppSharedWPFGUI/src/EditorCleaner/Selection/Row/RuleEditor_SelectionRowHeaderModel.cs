using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;


namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    /// <summary>
    /// Editor for the rule that selects the header row; the rule has no settings, so the base class
    /// does the work.
    /// </summary>
    public class RuleEditor_SelectionRowHeaderModel : RuleEditorModel_Base<RuleSelectionRow_Header>
    {

        //******************

        public RuleEditor_SelectionRowHeaderModel(ICleanerContainer documentContainer, RuleSelectionRow_Header ruleEdit) : base(documentContainer, ruleEdit)
        {

        }

        //******************

        protected override void DisposeObject()
        {
            // Only forwards to the base; release any state added later before this call.
            base.DisposeObject();
        }

        //********************

        protected override void OnRuleChanged(string propertyName)
        {
            // Passes rule change notifications through to the base unchanged.
            base.OnRuleChanged(propertyName);
        }
    }
}
