/*
 * Edits a column-update rule; beyond the base model it only exposes the StorageType values as
 * display entries named DataTypes.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using System.Collections;
using System.Collections.Generic;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public class RuleEditorModel_OperationColumnUpdate : RuleEditorModel_Base<RuleOperationColumn_Update>
    {
        public RuleEditorModel_OperationColumnUpdate(ICleanerContainer documentContainer, RuleOperationColumn_Update ruleEdit)
            : base(documentContainer, ruleEdit)
        {
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        /// <summary>
        /// GetDisplayList is called on every read, so each binding gets its own sequence.
        /// </summary>
        public IEnumerable<ListEntry<StorageType>> DataTypes => Enum<StorageType>.GetDisplayList();
    }
}
