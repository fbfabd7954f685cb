namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

/// <summary>
/// Provides the <see cref="INotifyPropertyChanged"/> model that constructs a modal to edit the <see cref="RuleOperationCell_TextRemove"/> operation rule.
/// </summary>
public class RuleEditor_OperationCellTextRemoveModel : RuleEditorModel_Base<RuleOperationCell_TextRemove> {

    /// <summary>
    /// Initialises new instance of <see cref="RuleEditor_OperationCellTextRemoveModel"/>.
    /// </summary>
    /// <param name="documentContainer">Reference to the dialog document container.</param>
    /// <param name="ruleEdit">Referece to the active rule being edited.</param>
    public RuleEditor_OperationCellTextRemoveModel(ICleanerContainer documentContainer, RuleOperationCell_TextRemove ruleEdit) : base(documentContainer, ruleEdit) {
    }

    /// <inheritdoc/>
    protected override void DisposeObject() {
        // Holds no resources of its own beyond what the base releases.
        base.DisposeObject();
    }
}
