/*
 * Code-behind for the column-update rule editor control; DataContext supplies the update model,
 * whose rule is exposed through IRuleEditor.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    /// <summary>
    /// Interaction logic for RuleEditor_OperationColumnUpdate.xaml
    /// </summary>
    public partial class RuleEditor_OperationColumnUpdate : UserControl, IRuleEditor
    {
        public RuleEditor_OperationColumnUpdate()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// Read on every access; a DataContext of another type makes the cast throw
        /// InvalidCastException.
        /// </summary>
        public RuleEditorModel_OperationColumnUpdate ViewModel => (RuleEditorModel_OperationColumnUpdate)DataContext;

        /// <summary>
        /// Explicit interface member, reached only through an IRuleEditor reference.
        /// </summary>
        Engine.DataClean.Rules.CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself, so it runs at most once per control.
            Unloaded -= Control_Unloaded;
        }
    }
}
