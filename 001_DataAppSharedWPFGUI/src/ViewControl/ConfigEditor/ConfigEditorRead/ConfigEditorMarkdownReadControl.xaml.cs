/*
 * Code-behind for the control: ViewModel exposes the DataContext cast to
 * ConfigEditorMarkdownModel, and a DataContext of any other type makes that getter throw.
 */
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorRead
{
    /// <summary>
    /// Interaction logic for ConfigEditorMarkdownReadControl.xaml
    /// </summary>
    public partial class ConfigEditorMarkdownReadControl : UserControl
    {
        public ConfigEditorMarkdownReadControl()
        {
            InitializeComponent();
        }

        public ConfigEditorMarkdownModel ViewModel { get => (ConfigEditorMarkdownModel)DataContext; }
    }
}
