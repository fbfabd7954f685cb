/*
 * Code-behind for the RuleOperationTextAction control. The constructor builds the markup and
 * subscribes to Unloaded, and the handler unsubscribes itself on the first unload.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

using System.Windows;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Shared
{
    /// <summary>
    /// Interaction logic for RuleOperationTextAction.xaml
    /// </summary>
    public partial class RuleOperationTextAction
    {
        //**********************

        public RuleOperationTextAction()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        //**********************

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // The handler only removes its own subscription.
            Unloaded -= Control_Unloaded;
        }

        //********************
    }
}
