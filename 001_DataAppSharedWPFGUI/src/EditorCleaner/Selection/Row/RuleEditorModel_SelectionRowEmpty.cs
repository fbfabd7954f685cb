/*
 * Editor model for a RuleSelectionRow_Empty rule. EnableGroupOptions follows the rule's
 * SetGroupName, and a change to that rule property raises a matching notice for the flag.
 */
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    public class RuleEditorModel_SelectionRowEmpty : RuleEditorModel_Base<RuleSelectionRow_Empty>
    {
        public RuleEditorModel_SelectionRowEmpty(ZoneBase modelZone, RuleSelectionRow_Empty ruleEdit)
            : base(modelZone, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// Has no stored value of its own; its UI updates rely on the notification sent from
        /// OnRuleChanged below.
        /// </summary>
        public bool EnableGroupOptions => Rule.SetGroupName;

        protected override void OnRuleChanged(string propertyName)
        {
            // Every other property name skips straight to the base handler.
            if (propertyName == nameof(Rule.SetGroupName))
            {
                RaisePropertyChanged(nameof(EnableGroupOptions));
            }

            base.OnRuleChanged(propertyName);
        }
    }
}
