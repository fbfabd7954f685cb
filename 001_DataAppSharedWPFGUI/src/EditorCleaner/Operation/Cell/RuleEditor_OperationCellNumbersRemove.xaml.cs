/*
 * Code-behind for the NumbersRemove rule editor view. It loads the XAML and exposes the rule held
 * by its DataContext through IRuleEditor.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    /// <summary>
    /// Interaction logic for RuleEditor_OperationCellNumbersRemove.xaml
    /// </summary>
    public partial class RuleEditor_OperationCellNumbersRemove : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellNumbersRemove()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public RuleEditor_OperationCellNumbersRemoveModel ViewModel
        {
            get
            {
                // DataContext is cast directly, so a DataContext of another type throws, and a
                // null DataContext makes IRuleEditor.Rule fail.
                return (RuleEditor_OperationCellNumbersRemoveModel)this.DataContext;
            }
        }

        CleanRule_Base IRuleEditor.Rule
        {
            get
            {
                return ViewModel.Rule;
            }
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler only unsubscribes itself, so it runs once per load.
            Unloaded -= Control_Unloaded;
        }
    }
}
