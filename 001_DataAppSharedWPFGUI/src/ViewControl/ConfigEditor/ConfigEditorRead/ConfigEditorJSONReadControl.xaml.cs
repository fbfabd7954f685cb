/*
 * Code-behind for a WPF user control that builds its XAML layout when constructed and exposes its
 * DataContext as a ConfigEditorJSONModel.
 */
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorRead
{
    /// <summary>
    /// Interaction logic for ConfigEditorJSONReadControl.xaml
    /// </summary>
    public partial class ConfigEditorJSONReadControl : UserControl
    {
        public ConfigEditorJSONModel ViewModel
        {
            // Nothing is stored: each read casts the current DataContext, so a null one returns
            // null and another type throws InvalidCastException.
            get => (ConfigEditorJSONModel) this.DataContext;
        }
        public ConfigEditorJSONReadControl()
        {
            InitializeComponent();
        }
    }
}
