/*
 * View model for editing a RuleSelectionColumn_All rule; it adds no members of its own and hands
 * the document container and the rule to RuleEditorModel_Base.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using System.Linq.Expressions;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Column
{
    public class RuleEditor_SelectionColumnAllModel : RuleEditorModel_Base<RuleSelectionColumn_All>
    {
        public RuleEditor_SelectionColumnAllModel(ICleanerContainer documentContainer, RuleSelectionColumn_All ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }

        /// <summary>
        /// Adds no cleanup of its own; all disposal work is left to the base class.
        /// </summary>
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }
    }
}
