/*
 * Editor model wrapping a RuleSelectionRow_All rule. It exposes EnableGroupOptions, which mirrors
 * the rule's SetGroupName, and re-raises that flag's change notice when the rule reports
 * SetGroupName changing.
 */
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using WelmeLio.Core.Architecture.ZoneManager;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    public class RuleEditorModel_SelectionRowAll : RuleEditorModel_Base<RuleSelectionRow_All>
    {
        public RuleEditorModel_SelectionRowAll(ZoneBase modelZone, RuleSelectionRow_All ruleEdit)
            :base(modelZone, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// Read live on each access, so bindings see a new value only through the notice raised in
        /// OnRuleChanged.
        /// </summary>
        public bool EnableGroupOptions => Rule.SetGroupName;

        /// <summary>
        /// The base handler still runs for every property name, after any extra notice.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            if (propertyName == nameof(Rule.SetGroupName))
            {
                RaisePropertyChanged(nameof(EnableGroupOptions));
            }

            base.OnRuleChanged(propertyName);
        }
    }
}
