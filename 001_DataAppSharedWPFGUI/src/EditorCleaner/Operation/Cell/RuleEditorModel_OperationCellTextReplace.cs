/*
 * Edits a text-replace cell rule, switching the panel between replace and search captions and
 * enabling whole-word matching only when the rule does not match the whole cell.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Common;
using System;
using System.Collections.Generic;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellTextReplace
        : RuleEditorModel_Base<RuleOperationCell_TextReplace>
        , IEditorPanelReplace
    {
        /// <summary>
        /// Editor-side mode that is not stored in the rule; true shows "Replace" and false shows
        /// "Search" through ActionName.
        /// </summary>
        private bool _showReplace = true;

        public RuleEditorModel_OperationCellTextReplace(
            ICleanerContainer documentContainer, RuleOperationCell_TextReplace ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public bool EnableWholeWord { get { return !Rule.WholeCell; } }
        public string ActionName
        {
            get { return _showReplace ? "Replace" : "Search"; }
        }

        public bool ShowReplace
        {
            get { return _showReplace; }
            // ActionName is re-raised only when SetAndNotify reports a real change.
            set { if (this.SetAndNotify(ref _showReplace, value)) this.RaisePropertyChanged("ActionName"); }
        }

        public IEnumerable<ListEntry<RuleOperationCell_TextReplace.SearchOptions>> SearchOptions { get { return Enum<RuleOperationCell_TextReplace.SearchOptions>.GetDisplayList(); } }

        /// <summary>
        /// Only WholeCell affects a derived property here; every name still reaches the base
        /// handler.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            if (propertyName == "WholeCell")
                this.RaisePropertyChanged("EnableWholeWord");
            base.OnRuleChanged(propertyName);
        }
    }
}
