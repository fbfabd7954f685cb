/*
 * Code-behind for a WPF user control that builds its XAML layout when constructed and exposes its
 * DataContext as a ConfigEditorHTMLModel.
 */
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorRead
{
    /// <summary>
    /// Interaction logic for ConfigEditorHTMLReadControl.xaml
    /// </summary>
    public partial class ConfigEditorHTMLReadControl : UserControl
    {
        public ConfigEditorHTMLModel ViewModel
        {
            // Explicit cast, so a null DataContext returns null, but a DataContext of any other
            // type throws InvalidCastException.
            get => (ConfigEditorHTMLModel) this.DataContext;
        }
        public ConfigEditorHTMLReadControl()
        {
            InitializeComponent();
        }
    }
}
