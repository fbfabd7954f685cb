/*
 * Code-behind for the RuleHeaderOperationRow control. It builds the markup in the constructor and
 * subscribes to Unloaded, and the handler removes that subscription on the first unload, with
 * nothing else done.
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
    /// Interaction logic for RuleHeaderOperationRow.xaml
    /// </summary>
    public partial class RuleHeaderOperationRow
    {
        //**********************

        public RuleHeaderOperationRow()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        //**********************

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // After this line the instance no longer reacts to its own Unloaded event.
            Unloaded -= Control_Unloaded;
        }

        //********************
    }
}
