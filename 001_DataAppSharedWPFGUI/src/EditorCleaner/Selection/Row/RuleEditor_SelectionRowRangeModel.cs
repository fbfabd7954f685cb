/*
 * View model for editing a RuleSelectionRow_Range rule, built on RuleEditorModel_Base from the
 * document container and the rule.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using System.Linq.Expressions;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    public class RuleEditor_SelectionRowRangeModel : RuleEditorModel_Base<RuleSelectionRow_Range>
    {
        public RuleEditor_SelectionRowRangeModel(ICleanerContainer documentContainer, RuleSelectionRow_Range ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
        /// <summary>
        /// Receives the name of a changed rule property and forwards it to the base class, so the
        /// base handling still runs; this class adds nothing to it.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            base.OnRuleChanged(propertyName);
        }
    }
}
