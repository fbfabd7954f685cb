/*
 * Edits a split-name cell rule, deriving from Rule.Action the captions for its two position inputs
 * and whether the second input is shown. OnRuleChanged re-raises all three derived properties
 * whenever Action changes.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Common;
using System;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellSplitName
        : RuleEditorModel_Base<RuleOperationCell_SplitName>
    {
        public RuleEditorModel_OperationCellSplitName(
            ICleanerContainer documentContainer, RuleOperationCell_SplitName ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// Caption for the first position. Example: Swap gives "Swap", and Split gives "At"; an
        /// action not listed gives an empty string.
        /// </summary>
        public string Position1Name
        {
            get
            {
                switch (Rule.Action)
                {
                    case RuleOperationCell_SplitName.SplitAction.Swap:
                        return "Swap";
                    case RuleOperationCell_SplitName.SplitAction.Move:
                        return "Move";
                    case RuleOperationCell_SplitName.SplitAction.Copy:
                        return "Copy";
                    case RuleOperationCell_SplitName.SplitAction.Split:
                        return "At";
                    default:
                        return string.Empty;
                }
            }
        }
        /// <summary>
        /// Caption for the second position: "with" for Swap and "to" for Move and Copy. Split and
        /// any other action give an empty string, matching the case where ShowPosition2 hides that
        /// input.
        /// </summary>
        public string Position2Name
        {
            get
            {
                switch (Rule.Action)
                {
                    case RuleOperationCell_SplitName.SplitAction.Swap:
                        return "with";
                    case RuleOperationCell_SplitName.SplitAction.Move:
                    case RuleOperationCell_SplitName.SplitAction.Copy:
                        return "to";
                    case RuleOperationCell_SplitName.SplitAction.Split:
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Only Split works on a single position; every other action shows the second input.
        /// </summary>
        public bool ShowPosition2
        {
            get { return Rule.Action != RuleOperationCell_SplitName.SplitAction.Split; }
        }

        /// <summary>
        /// All three derived properties depend only on Action, so only that property name is
        /// handled here.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            if (propertyName == "Action")
            {
                this.RaisePropertyChanged("ShowPosition2");
                this.RaisePropertyChanged("Position1Name");
                this.RaisePropertyChanged("Position2Name");
            }
        }
    }
}
