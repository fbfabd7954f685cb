/*
 * Code-behind for the CSV read-options editor control; its ViewModel property casts the
 * DataContext to ConfigEditorCSVModel on each read.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;


namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorRead
{
    public partial class ConfigEditorCSVReadControl : UserControl
    {
        public ConfigEditorCSVReadControl()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Any other DataContext type makes this cast throw InvalidCastException, and a null
        /// DataContext returns null.
        /// </summary>
        public ConfigEditorCSVModel ViewModel => (ConfigEditorCSVModel)DataContext;
    }
}
