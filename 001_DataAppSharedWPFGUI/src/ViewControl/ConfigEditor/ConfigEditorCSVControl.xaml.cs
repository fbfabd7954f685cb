/*
 * Code-behind that loads the control's XAML and exposes its DataContext as a typed view model.
 */
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor
{
    /// <summary>
    /// Interaction logic for ConfigEditorCSVControl.xaml
    /// </summary>
    public partial class ConfigEditorCSVControl : UserControl
    {
        /// <summary>
        /// Casts the DataContext on every read, so it throws when the DataContext is another type.
        /// </summary>
        public ConfigEditorCSVModel ViewModel => (ConfigEditorCSVModel)DataContext;
        public ConfigEditorCSVControl()
        {
            InitializeComponent();
        }
    }
}
