/*
 * User control for a RuleOperationCell_TextAdd rule; it casts its DataContext to
 * RuleEditor_OperationCellTextAddModel and returns that model's Rule for IRuleEditor, so the
 * DataContext must hold that model before Rule is read.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public partial class RuleEditor_OperationCellTextAdd : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellTextAdd()
        {
            InitializeComponent();
            this.Unloaded += Control_Unloaded;
        }

        public RuleEditor_OperationCellTextAddModel ViewModel => (RuleEditor_OperationCellTextAddModel)DataContext;
        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;
        private void Control_Unloaded(object sender, RoutedEventArgs e) { this.Unloaded -= Control_Unloaded; }
    }
}
