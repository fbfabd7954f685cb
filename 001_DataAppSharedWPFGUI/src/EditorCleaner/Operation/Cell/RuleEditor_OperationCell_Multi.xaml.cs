namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using System.Windows;
using System.Windows.Controls;

public partial class RuleEditor_OperationCell_Multi : UserControl {
    /// <summary>
    /// Shared panel that edits the column and row selectors of several cell rules at once through
    /// RuleEditor_OperationCell_MultiModel.
    /// </summary>
    public RuleEditor_OperationCell_Multi() {
        InitializeComponent();
        // Unloaded is unhooked on the first unload, so the handler runs at most once per instance.
        Unloaded += Control_Unloaded;
    }

    /// <summary>
    /// Gets the typed data context object.
    /// </summary>
    public RuleEditor_OperationCell_MultiModel ViewModel => (RuleEditor_OperationCell_MultiModel)DataContext;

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
