/*
 * Edits the column selector shared by several column-operation rules at once. The constructor
 * seeds one ID from the SelectorID of the given rules, and ColumnSelectorID writes a new choice
 * back to them.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System;
using System.Linq;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public class RuleEditorModel_OperationColumn_Multi: RuleEditorModel_BaseMulti<RuleOperationColumn_Base>
    {
        private Guid _selectionColumnID;

        public RuleEditorModel_OperationColumn_Multi(ICleanerContainer documentContainer, RuleOperationColumn_Base[] rulesEdit)
            : base(documentContainer, rulesEdit)
        {
            // Guid.Empty is passed as the fallback value alongside the rules' selector IDs.
            this.UpdateMultiField(nameof(_selectionColumnID), Rules.Select(r => r.SelectorID), Guid.Empty);
        }

        protected override void DisposeObject()
        {
            base.DisposeObject();
        }

        public Guid ColumnSelectorID
        {
            get => _selectionColumnID;
            set
            {
                // The rules are only updated when SetAndNotify reports a change, so assigning the
                // current ID writes nothing.
                if (SetAndNotify(ref _selectionColumnID, value))
                {
                    this.UpdateMultiFieldSource(Rules, R => R.SelectorID, value);
                }
            }
        }
    }
}
