/*
 * Code-behind for an editor control that hands IRuleEditor the clean rule held by the
 * RuleEditor_SelectionRowAllModel set as its DataContext.
 */
using System.Windows;
using System.Windows.Controls;

using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    public partial class RuleEditor_SelectionRowAll : UserControl, IRuleEditor
    {
        public RuleEditor_SelectionRowAll()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        /// <summary>
        /// The cast runs on every read. It throws InvalidCastException when DataContext holds
        /// another type, and gives null while unset.
        /// </summary>
        public RuleEditor_SelectionRowAllModel ViewModel => (RuleEditor_SelectionRowAllModel)DataContext;

        CleanRule_Base IRuleEditor.Rule => ViewModel.Rule;

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
