/*
 * Edits several cell operation rules at once through one shared column selector ID and one shared
 * row selector ID. The constructor seeds each backing field from the rules' values through
 * UpdateMultiField, with Guid.Empty as the other value passed in. Each setter then writes a new
 * value back across all rules through UpdateMultiFieldSource.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Helper;
using System.Linq;
using System;

public class RuleEditor_OperationCell_MultiModel : RuleEditorModel_BaseMulti<RuleOperationCell_Base> {

    private Guid _selectionColumn;
    private Guid _selectionRow;

    public RuleEditor_OperationCell_MultiModel(ICleanerContainer documentContainer, RuleOperationCell_Base[] rulesEdit) : base(documentContainer, rulesEdit) {
        // The backing field is named with nameof, so renaming the field keeps this call pointing
        // at it.
        UpdateMultiField(this, nameof(_selectionColumn), Rules.Select(r => r.ColumnSelectorID), Guid.Empty);
        UpdateMultiField(this, nameof(_selectionRow), Rules.Select(r => r.RowSelectorID), Guid.Empty);
    }

    /// <inheritdoc/>
    protected override void DisposeObject() {
        base.DisposeObject();
    }

    public Guid ColumnSelectorID {
        get => _selectionColumn;
        set {
            // Rules are written only when SetAndNotify returns true, so assigning the current
            // value again leaves them untouched.
            if (SetAndNotify(ref _selectionColumn, value)) {
                UpdateMultiFieldSource(Rules, nameof(RuleOperationCell_Base.ColumnSelectorID), value);
            }
        }
    }

    public Guid RowSelectorID {
        get => _selectionRow;
        set {
            if (SetAndNotify(ref _selectionRow, value)) {
                UpdateMultiFieldSource(Rules, nameof(RuleOperationCell_Base.RowSelectorID), value);
            }
        }
    }
}
