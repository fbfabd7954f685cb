/*
 * Code-behind for a WPF user control that builds its XAML content in the constructor and removes
 * its own Unloaded handler the first time the control unloads.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Shared
{
    public partial class AddColumnMarker : UserControl
    {
        public AddColumnMarker()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }
        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            Unloaded -= Control_Unloaded;
        }
    }
}
