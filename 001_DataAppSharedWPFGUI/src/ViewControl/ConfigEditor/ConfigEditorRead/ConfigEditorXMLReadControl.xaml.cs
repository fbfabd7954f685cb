/*
 * Code-behind for a WPF user control that builds its XAML layout when constructed and exposes its
 * DataContext as a ConfigEditorXMLModel.
 */
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorRead
{
    /// <summary>
    /// Interaction logic for ConfigEditorXMLReadControl.xaml
    /// </summary>
    public partial class ConfigEditorXMLReadControl : UserControl
    {
        public ConfigEditorXMLModel ViewModel
        {
            // Nothing is stored: each read casts the current DataContext, so a null one returns
            // null and another type throws InvalidCastException.
            get => (ConfigEditorXMLModel) this.DataContext;
        }

        public ConfigEditorXMLReadControl()
        {
            InitializeComponent();
        }
    }
}
