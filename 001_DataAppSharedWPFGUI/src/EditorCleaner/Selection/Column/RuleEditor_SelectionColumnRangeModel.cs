/*
 * View model for editing a RuleSelectionColumn_Range rule. It relies on RuleEditorModel_Base for
 * the container and the rule, and adds only a list of ColumnMarker name-compare modes for the view
 * to bind.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq.Expressions;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Column
{
    public class RuleEditor_SelectionColumnRangeModel : RuleEditorModel_Base<RuleSelectionColumn_Range>
    {
        public RuleEditor_SelectionColumnRangeModel(ICleanerContainer documentContainer, RuleSelectionColumn_Range ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// Builds the same display list of ColumnMarker.NameCompareType values that the column-list
        /// editor exposes, through the Enum helper.
        /// </summary>
        public IEnumerable<ListEntry<ColumnMarker.NameCompareType>> NameCompareTypes => Enum<ColumnMarker.NameCompareType>.GetDisplayList();
    }
}
