/*
 * Edits the column and row selector IDs shared by several cell rules at once. The constructor
 * fills the two backing fields from the rules' values. The setters push a changed value back to
 * the rules through the multi-rule helpers.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System;
using System.Linq;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCell_Multi
        : RuleEditorModel_BaseMulti<RuleOperationCell_Base>
    {
        /// <summary>
        /// Filled by name through UpdateMultiField, so renaming these fields breaks the string
        /// arguments in the constructor.
        /// </summary>
        Guid _selectionColumn;
        Guid _selectionRow;

        public RuleEditorModel_OperationCell_Multi(
            ICleanerContainer documentContainer, RuleOperationCell_Base[] rulesEdit)
            : base(documentContainer, rulesEdit)
        {
            // Guid.Empty is passed as the fallback value for both selector fields.
            this.UpdateMultiField(this, "_selectionColumn", Rules.Select(r => r.ColumnSelectorID), Guid.Empty);
            this.UpdateMultiField(this, "_selectionRow", Rules.Select(r => r.RowSelectorID), Guid.Empty);
        }
        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public Guid ColumnSelectorID
        {
            get { return _selectionColumn; }
            set
            {
                // The new value is written to the rules' ColumnSelectorID only when the field
                // actually changed.
                if (this.SetAndNotify(ref _selectionColumn, value))
                    this.UpdateMultiFieldSource<RuleOperationCell_Base, Guid>(Rules, "ColumnSelectorID", value);
            }
        }
        public Guid RowSelectorID
        {
            get { return _selectionRow; }
            set
            {
                if (this.SetAndNotify(ref _selectionRow, value))
                    this.UpdateMultiFieldSource<RuleOperationCell_Base, Guid>(Rules, "RowSelectorID", value);
            }
        }
    }
}
