namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.Text.Helper;
using System.Collections.Generic;

/// <summary>
/// Provides the <see cref="INotifyPropertyChanged"/> model that constructs a modal to edit the <see cref="RuleOperationCell_TextReplace"/> operation rule.
/// </summary>
public class RuleEditor_OperationCellTextReplaceModel : RuleEditorModel_Base<RuleOperationCell_TextReplace>, IEditorPanelReplace {

    /// <summary>
    /// Starts in replace mode, so ActionName reads "Replace" until ShowReplace is set to false.
    /// </summary>
    private bool _showReplace = true;

    /// <summary>
    /// Initialises new instance of <see cref="RuleEditor_OperationCellTextReplaceModel"/>.
    /// </summary>
    /// <param name="documentContainer">Reference to the dialog document container.</param>
    /// <param name="ruleEdit">Referece to the active rule being edited.</param>
    public RuleEditor_OperationCellTextReplaceModel(ICleanerContainer documentContainer, RuleOperationCell_TextReplace ruleEdit) : base(documentContainer, ruleEdit) {
    }

    /// <inheritdoc/>
    protected override void DisposeObject() {
        // Holds no resources of its own beyond what the base releases.
        base.DisposeObject();
    }

    /// <summary>
    /// Gets flag to indicate <see cref="RuleOperationCell_TextReplace.WholeCell"/> is false.
    /// </summary>
    public bool EnableWholeWord => !Rule.WholeCell;

    /// <summary>
    /// Gets the process name, either search or replace, depending on <see cref="ShowReplace"/>'s state.
    /// </summary>
    public string ActionName => _showReplace ? "Replace" : "Search";

    /// <summary>
    /// Gets or sets whether replace options are enabled, if false then only searching available.
    /// </summary>
    public bool ShowReplace {
        // ActionName is derived from this field, so the two must change together.
        get => _showReplace;
        set {
            // ActionName is raised only when the value actually changed, avoiding redundant
            // notifications.
            if (SetAndNotify(ref _showReplace, value)) {
                RaisePropertyChanged(nameof(ActionName));
            }
        }
    }

    /// <summary>
    /// Gets the list of available search options.
    /// </summary>
    public IEnumerable<ListEntry<RuleOperationCell_TextReplace.SearchOptions>> SearchOptions => Enum<RuleOperationCell_TextReplace.SearchOptions>.GetDisplayList();

    /// <inheritdoc/>
    /// <remarks>Modified to handle <see cref="RuleOperationCell_TextReplace.WholeCell"/> property notifying changed.</remarks>
    protected override void OnRuleChanged(string propertyName) {
        // EnableWholeWord is computed from Rule.WholeCell and has no field, so it must be raised
        // by hand whenever WholeCell changes.
        if (propertyName== nameof(RuleOperationCell_TextReplace.WholeCell)) {
            RaisePropertyChanged(nameof(EnableWholeWord));
        }
        // The base handling still runs for every property, including WholeCell.
        base.OnRuleChanged(propertyName);
    }
}
