/*
 * Code-behind for a JSON settings control. It loads its XAML and presents DataContext as a
 * ConfigEditorJSONModel; binding a different model type makes that cast throw.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorJSONWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorJSONWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorJSONWriteControl()
        {
            // This builds the visual tree declared in the matching XAML.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorJSONModel ViewModel => (ConfigEditorJSONModel)this.DataContext;

        #endregion
    }
}
