namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Helper;
using System.Collections.Generic;

/// <summary>
/// Provides the <see cref="INotifyPropertyChanged"/> model that constructs a modal to edit the <see cref="RuleOperationCell_TextFormat"/> operation rule.
/// </summary>
public class RuleEditor_OperationCellTextFormatModel : RuleEditorModel_Base<RuleOperationCell_TextFormat> {

    /// <summary>
    /// Initialises new instance of <see cref="RuleEditor_OperationCellTextFormatModel"/>.
    /// </summary>
    /// <param name="documentContainer">Reference to the dialog document container.</param>
    /// <param name="ruleEdit">Referece to the active rule being edited.</param>
    public RuleEditor_OperationCellTextFormatModel(ICleanerContainer documentContainer, RuleOperationCell_TextFormat ruleEdit) : base(documentContainer, ruleEdit) {
    }

    /// <inheritdoc/>
    protected override void DisposeObject() {
        // Holds no resources of its own beyond what the base releases.
        base.DisposeObject();
    }

    /// <summary>
    /// Gets the list of available format types.
    /// </summary>
    public IEnumerable<ListEntry<RuleOperationCell_TextFormat.FormatType>> FormatTypes => Enum<RuleOperationCell_TextFormat.FormatType>.GetDisplayList();

    /// <inheritdoc/>
    /// <remarks>Rule property changes raise no further notifications.</remarks>
    protected override void OnRuleChanged(string propertyName) {
    }
}
