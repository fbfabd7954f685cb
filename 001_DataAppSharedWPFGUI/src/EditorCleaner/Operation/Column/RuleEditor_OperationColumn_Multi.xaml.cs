/*
 * Code-behind for the multi-rule column editor control; unlike the single-rule editors it does not
 * implement IRuleEditor.
 */
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    /// <summary>
    /// Interaction logic for RuleEditor_OperationColumn_Multi.xaml
    /// </summary>
    public partial class RuleEditor_OperationColumn_Multi : UserControl
    {
        public RuleEditor_OperationColumn_Multi()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }
        
        /// <summary>
        /// A DataContext of another type makes this explicit cast throw.
        /// </summary>
        public RuleEditorModel_OperationColumn_Multi ViewModel => (RuleEditorModel_OperationColumn_Multi)DataContext;
        
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself, so it runs at most once.
            Unloaded -= Control_Unloaded;
        }
    }
}
