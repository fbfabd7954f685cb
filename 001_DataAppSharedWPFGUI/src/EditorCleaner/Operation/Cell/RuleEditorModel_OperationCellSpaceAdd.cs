/*
 * Adapts a space-add cell rule to the shared editor base and supplies the display list of
 * character classes for the editor to choose from.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Common;
using System;
using System.Collections.Generic;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellSpaceAdd
        : RuleEditorModel_Base<RuleOperationCell_SpaceAdd>
    {
        public RuleEditorModel_OperationCellSpaceAdd(
            ICleanerContainer documentContainer, RuleOperationCell_SpaceAdd ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// Rebuilt on each read from the enum's display list.
        /// </summary>
        public IEnumerable<ListEntry<RuleOperationCell_SpaceAdd.CharacterClass>> CharacterClasses { get { return Enum<RuleOperationCell_SpaceAdd.CharacterClass>.GetDisplayList(); } }
    }
}
