/*
 * Code-behind for a WPF user control that builds its XAML-defined content and listens for its own
 * Unloaded event, with no other logic.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Shared
{
    /// <summary>
    /// Interaction logic for Options_Home.xaml
    /// </summary>
    public partial class Options_Home : UserControl
    {
        public Options_Home()
        {
            InitializeComponent();

            this.Unloaded += Control_Unloaded;
        }

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Runs at most once, because the handler is attached only in the constructor and
            // removed here.
            this.Unloaded -= Control_Unloaded;
        }
    }
}
