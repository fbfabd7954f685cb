namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using ICSharpCode.AvalonEdit.Document;
using WelmeLio.Core.Expression.Helper;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using System;
using System.Collections.Generic;
using System.Windows.Input;

/// <summary>
/// Provides the <see cref="INotifyPropertyChanged"/> model that constructs a modal to edit the <see cref="RuleOperationCell_TextAddExpression"/> operation rule.
/// </summary>
public class RuleEditor_OperationCellTextAddExpressionModel : RuleEditorModel_Base<RuleOperationCell_TextAddExpression> {

    /// <summary>
    /// Backs the editor bound through TextDocument; every change to its text is copied into
    /// Rule.Expression by the TextChanged handler.
    /// </summary>
    private readonly TextDocument _textDocumentSource = new();

    /// <summary>
    /// Caret offset in the source editor, used as the insert point when nothing is selected.
    /// </summary>
    private int _intSourcePosition;

    /// <summary>
    /// Start offset of the current selection, used together with _intSourceSelLength for
    /// replacement.
    /// </summary>
    private int _intSourceSelStart;

    /// <summary>
    /// A length of zero means no selection, so inserts go to _intSourcePosition instead of
    /// replacing text.
    /// </summary>
    private int _intSourceSelLength;

    private RelayCommand _cmdCommandInsert;

    private RelayCommand _cmdVariableInsert;

    /// <summary>
    /// Initialises new instance of <see cref="RuleEditor_OperationCellTextAddExpressionModel"/>.
    /// </summary>
    /// <param name="documentContainer">Reference to the dialog document container.</param>
    /// <param name="ruleEdit">Reference to the active rule being edited.</param>
    public RuleEditor_OperationCellTextAddExpressionModel(ICleanerContainer documentContainer, RuleOperationCell_TextAddExpression ruleEdit) : base(documentContainer, ruleEdit) {
        // A zero undo limit keeps no undo history for this document.
        _textDocumentSource.UndoStack.SizeLimit = 0;
        // Set before the handler is attached, so loading the rule's own expression does not write
        // it straight back into the rule.
        _textDocumentSource.Text = Rule.Expression;
        // From here on every edit, typed or inserted by command, is copied into Rule.Expression.
        _textDocumentSource.TextChanged += _textDocumentSource_TextChanged;
    }

    /// <inheritdoc/>
    /// <remarks>Detatches from the <see cref="TextDocument.TextChanged"/> event.</remarks>
    protected override void DisposeObject() {
        // Detaching lets the document stop holding a reference to this model once it is disposed.
        _textDocumentSource.TextChanged -= _textDocumentSource_TextChanged;
        base.DisposeObject();
    }

    /// <summary>
    /// Gets the source <see cref="TextDocument"/>.
    /// </summary>
    public TextDocument TextDocument => _textDocumentSource;

    /// <summary>
    /// Gets or sets the source editor current position.
    /// </summary>
    public int SourcePosition { get => _intSourcePosition; set => SetAndNotify(ref _intSourcePosition, value); }

    /// <summary>
    /// Gets or sets the source editor selected text start.
    /// </summary>
    public int SourceSelectionStart { get => _intSourceSelStart; set => SetAndNotify(ref _intSourceSelStart, value); }

    /// <summary>
    /// Gets or sets the source editor selected text length.
    /// </summary>
    public int SourceSelectionLength { get => _intSourceSelLength; set => SetAndNotify(ref _intSourceSelLength, value); }

    /// <summary>
    /// Gets the list of available data types.
    /// </summary>
    public IEnumerable<ListEntry<StorageType>> DataTypes => Enum<StorageType>.GetDisplayList();

    /// <summary>
    /// Gets the <see cref="ICommand"/> used to handle the action to insert commands at the source editor.
    /// </summary>
    public ICommand CommandInsertCommand => _cmdCommandInsert ?? (_cmdCommandInsert = new RelayCommand(ActionCommandInsert, CanCommandInsert));

    /// <summary>
    /// Gets the <see cref="ICommand"/> used to handle the action insert variables at the source editor.
    /// </summary>
    public ICommand VariableInsertVariable => _cmdVariableInsert ?? (_cmdVariableInsert = new RelayCommand(ActionVariableInsert, CanVariableInsert));

    #region Command Methods

    /// <summary>
    /// Receives notification to append or replace text.
    /// </summary>
    /// <param name="objParam">Link type of append text.</param>
    private void ActionCommandInsert(object objParam) {
        // get template
        string strTemplate = ExpressionTemplate.GetTemplate(objParam.GetParameter(string.Empty));
        // A null template leaves the document untouched.
        if (strTemplate == null) { return; }

        // selection or position
        if (_intSourceSelLength > 0) {
            // select
            _textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, strTemplate);
        } else {
            // position
            _textDocumentSource.Insert(_intSourcePosition, strTemplate);
        }
    }

    /// <summary>
    /// Evaluates <see cref="ActionCommandInsert(object)"/> for readyness.
    /// </summary>
    /// <param name="objParam">Link type of append text.</param>
    /// <returns>Flag indicating command is ready.</returns>
    private bool CanCommandInsert(object objParam) => true;

    /// <summary>
    /// Receives notification to insert or replace a column variable.
    /// </summary>
    /// <param name="objParam">Index value for column variable.</param>
    private void ActionVariableInsert(object objParam) {
        // process
        string strVariable = string.Empty;
        // Each known name becomes a bracketed token, for example "Prev" inserts "[-1]"; any other
        // parameter inserts "[???]".
        switch (objParam.GetParameter(string.Empty)) {
            case "Index":
                strVariable = "#1";
                break;
            case "Prev":
                strVariable = "-1";
                break;
            case "Next":
                strVariable = "+1";
                break;
            default:
                strVariable = "???";
                break;
        }

        // build insert text
        if (!string.IsNullOrEmpty(strVariable)) {
            // A selection takes priority over the caret, so selected text is replaced by the token
            // rather than kept.
            if (_intSourceSelLength > 0) {
                _textDocumentSource.Replace(_intSourceSelStart, _intSourceSelLength, $"[{strVariable}]");
            } else {
                _textDocumentSource.Insert(_intSourcePosition, $"[{strVariable}]");
            }
        }
    }

    /// <summary>
    /// Evaluates <see cref="ActionVariableInsert(object)"/> for readyness.
    /// </summary>
    /// <param name="objParam">Index value for column variable.</param>
    /// <returns>Flag indicating command is ready.</returns>
    private bool CanVariableInsert(object objParam) => true;

    #endregion

    /// <summary>
    /// Handles the <see cref="TextDocument"/> text changed event.
    /// </summary>
    /// <param name="sender">Reference to the object sending this notificationn.</param>
    /// <param name="e">Reference to the event information.</param>
    private void _textDocumentSource_TextChanged(object sender, EventArgs e) => Rule.Expression = _textDocumentSource.Text;
}
