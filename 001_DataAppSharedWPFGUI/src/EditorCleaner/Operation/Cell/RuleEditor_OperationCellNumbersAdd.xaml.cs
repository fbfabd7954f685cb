/*
 * Code-behind for the NumbersAdd rule editor view. It loads the XAML and exposes the rule held by
 * its DataContext through IRuleEditor.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    /// <summary>
    /// Interaction logic for RuleEditor_OperationCellNumbersAdd.xaml
    /// </summary>
    public partial class RuleEditor_OperationCellNumbersAdd : UserControl, IRuleEditor
    {
        public RuleEditor_OperationCellNumbersAdd()
        {
            InitializeComponent();
            Unloaded += Control_Unloaded;
        }

        public RuleEditor_OperationCellNumbersAddModel ViewModel
        {
            get
            {
                // DataContext is cast directly, so a DataContext of another type throws, and a
                // null DataContext makes IRuleEditor.Rule fail.
                return (RuleEditor_OperationCellNumbersAddModel)this.DataContext;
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
