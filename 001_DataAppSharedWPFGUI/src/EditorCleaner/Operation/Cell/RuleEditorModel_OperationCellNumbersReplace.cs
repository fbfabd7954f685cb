/*
 * Edits a numbers-replace cell rule and turns the rule's Match and Action values into enable flags
 * and a label for the editor panel. OnRuleChanged re-raises these derived properties when Match or
 * Action changes, so bound controls follow the rule. ShowReplace is editor-side state used by the
 * replace panel interface.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Common;
using System;
using System.Collections.Generic;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellNumbersReplace
        : RuleEditorModel_Base<RuleOperationCell_NumbersReplace>
        , IEditorPanelReplace
    {
        /// <summary>
        /// Panel state that is not stored in the rule; it starts as true.
        /// </summary>
        private bool _showReplace = true;

        public RuleEditorModel_OperationCellNumbersReplace(
            ICleanerContainer documentContainer, RuleOperationCell_NumbersReplace ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public bool ShowReplace
        {
            get { return _showReplace; }
            // SetAndNotify raises the change notification only when it reports that the value
            // changed.
            set { this.SetAndNotify(ref _showReplace, value); }
        }

        /// <summary>
        /// Number matching and offset matching are enabled only for their own Match value; any
        /// other Match value leaves both false.
        /// </summary>
        public bool EnableMatchNumber { get { return Rule.Match == RuleOperationCell_NumbersReplace.ReplaceMatch.Number; } }
        public bool EnableMatchOffset { get { return Rule.Match == RuleOperationCell_NumbersReplace.ReplaceMatch.RangeOffset; } }

        /// <summary>
        /// A replacement number is needed for every action except Delete.
        /// </summary>
        public bool EnableReplaceNumber { get { return Rule.Action != RuleOperationCell_NumbersReplace.ReplaceOperation.Delete; } }
        public string ReplaceNumberLabel
        {
            get
            {
                // Example: Multiply and Divide both give "by:", and UnitConvert gives "with:".
                switch (Rule.Action)
                {
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Add:
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Subtract:
                        return "value:";
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Multiply:
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.Divide:
                        return "by:";
                    case RuleOperationCell_NumbersReplace.ReplaceOperation.UnitConvert:
                        return "with:";
                    // Delete, and any action not listed, gets no label (null).
                    default:
                        return null;
                }
            }
        }

        public IEnumerable<ListEntry<RuleOperationCell_NumbersReplace.ReplaceMatch>> ReplaceMatches { get { return Enum<RuleOperationCell_NumbersReplace.ReplaceMatch>.GetDisplayList(); } }
        public IEnumerable<ListEntry<RuleOperationCell_NumbersReplace.ReplaceOperation>> ReplaceOperations { get { return Enum<RuleOperationCell_NumbersReplace.ReplaceOperation>.GetDisplayList(); } }

        /// <summary>
        /// Match affects both match flags and Action affects both the number flag and its label, so
        /// each case raises a pair of notifications before the base handler runs.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "Match":
                    this.RaisePropertyChanged("EnableMatchNumber");
                    this.RaisePropertyChanged("EnableMatchOffset");
                    break;
                case "Action":
                    this.RaisePropertyChanged("EnableReplaceNumber");
                    this.RaisePropertyChanged("ReplaceNumberLabel");
                    break;
            }
            base.OnRuleChanged(propertyName);
        }
    }
}
