/*
 * Code-behind for the column-add rule editor control; it reads its model from DataContext and
 * exposes that model's rule through IRuleEditor.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column
{
    public partial class RuleEditor_OperationColumnAdd : UserControl, IRuleEditor
    {
        public RuleEditor_OperationColumnAdd()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// A DataContext of another type makes this cast throw InvalidCastException.
        /// </summary>
        public RuleEditorModel_OperationColumnAdd ViewModel => (RuleEditorModel_OperationColumnAdd)DataContext;

        Engine.DataClean.Rules.CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Detaches itself, so the handler runs at most once per control.
            Unloaded -= Control_Unloaded;
        }
    }
}
