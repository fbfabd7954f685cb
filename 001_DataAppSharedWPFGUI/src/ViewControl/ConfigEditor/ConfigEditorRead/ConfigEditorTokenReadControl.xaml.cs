/*
 * Code-behind for a WPF user control that builds its XAML layout when constructed and exposes its
 * DataContext as a ConfigEditorTokenModel.
 */
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorRead
{
    /// <summary>
    /// Interaction logic for ConfigEditorTokenReadControl.xaml
    /// </summary>
    public partial class ConfigEditorTokenReadControl : UserControl
    {
        public ConfigEditorTokenModel ViewModel
        {
            // Explicit cast, so a null DataContext returns null, but a DataContext of any other
            // type throws InvalidCastException.
            get => (ConfigEditorTokenModel) this.DataContext;
        }
        public ConfigEditorTokenReadControl()
        {
            InitializeComponent();
        }
    }
}
