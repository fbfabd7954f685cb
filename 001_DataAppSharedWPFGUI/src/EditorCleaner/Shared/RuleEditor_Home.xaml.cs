/*
 * Code-behind for the RuleEditor_Home control. The constructor initializes the markup and
 * subscribes to Unloaded. The handler detaches itself when the control first unloads and does no
 * other work.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

using System.Windows;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Shared
{
    /// <summary>
    /// Interaction logic for RuleEditor_Home.xaml
    /// </summary>
    public partial class RuleEditor_Home
    {
        //**********************

        public RuleEditor_Home()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        //**********************

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Removing the handler here means a later unload of the same instance does not call it
            // again.
            Unloaded -= Control_Unloaded;
        }


        //********************
    }
}
