namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;

/// <summary>
/// Interaction logic for <see cref="RuleEditor_OperationCellTextReverse"/>.xaml
/// </summary>
public partial class RuleEditor_OperationCellTextReverse : IRuleEditor {

    /// <summary>
    /// Initialises new instance of <see cref="RuleEditor_OperationCellTextReverse"/>.
    /// </summary>
    public RuleEditor_OperationCellTextReverse() {
        // Unloaded is hooked once here and unhooked on the first unload, so the handler runs at
        // most once per instance.
        InitializeComponent();
        // Reloading the same control after unload does not re-attach this handler.
        Unloaded += Control_Unloaded;
    }

    /// <summary>
    /// Gets the typed data context object.
    /// </summary>
    public RuleEditor_OperationCellTextReverseModel ViewModel => (RuleEditor_OperationCellTextReverseModel)DataContext;

    /// <inheritdoc/>
    CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;

    #region Control Methods

    /// <summary>
    /// Handles the <see cref="Control.Unloaded"/> event.
    /// </summary>
    /// <param name="sender">Reference to the object sending this notificationn.</param>
    /// <param name="e">Reference to the event information.</param>
    private void Control_Unloaded(object sender, RoutedEventArgs e)
        => Unloaded -= Control_Unloaded;

    #endregion
}
