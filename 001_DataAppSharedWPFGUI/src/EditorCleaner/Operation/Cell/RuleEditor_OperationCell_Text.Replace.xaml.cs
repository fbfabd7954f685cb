namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell;

using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.WPFGUI.Extensions.Interface;
using System.Windows;

/// <summary>
/// Interaction logic for <see cref="RuleEditor_OperationCellTextReplace"/>.xaml
/// </summary>
public partial class RuleEditor_OperationCellTextReplace : IRuleEditor, IFocusableElement {

    /// <summary>
    /// Initialises new instance of <see cref="RuleEditor_OperationCellTextReplace"/>.
    /// </summary>
    public RuleEditor_OperationCellTextReplace() {
        // Both handlers are detached together in Control_Unloaded, so neither runs again after the
        // first unload.
        InitializeComponent();
        Loaded += Control_Loaded;
        Unloaded += Control_Unloaded;
    }

    /// <summary>
    /// Gets the typed data context object.
    /// </summary>
    public RuleEditor_OperationCellTextReplaceModel ViewModel => (RuleEditor_OperationCellTextReplaceModel)DataContext;

    /// <inheritdoc/>
    CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;

    /// <inheritdoc/>
    void IFocusableElement.UpdateFocus() {
        // Selecting first means typing after focus overwrites the whole current search text
        // instead of appending to it.
        searchText.SelectAll();
        searchText.Focus();
    }

    #region Control Methods

    /// <summary>
    /// Handles the <see cref="Control.Loaded"/> event.
    /// </summary>
    /// <param name="sender">Reference to the object sending this notificationn.</param>
    /// <param name="e">Reference to the event information.</param>
    private void Control_Loaded(object sender, RoutedEventArgs e) {
    }

    /// <summary>
    /// Handles the <see cref="Control.Unloaded"/> event.
    /// </summary>
    /// <param name="sender">Reference to the object sending this notificationn.</param>
    /// <param name="e">Reference to the event information.</param>
    private void Control_Unloaded(object sender, RoutedEventArgs e) {
        // Loaded is detached as well, so a later reload of this instance no longer reaches
        // Control_Loaded.
        Loaded -= Control_Loaded;
        Unloaded -= Control_Unloaded;
    }

    #endregion

}
