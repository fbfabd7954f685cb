/*
 * Code-behind for a token settings control. It loads the XAML and casts DataContext to
 * ConfigEditorTokenModel, giving null with no context and throwing InvalidCastException for
 * another model.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorTokenWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorTokenWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorTokenWriteControl()
        {
            // This builds the elements that the XAML declares for this control.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorTokenModel ViewModel => (ConfigEditorTokenModel)this.DataContext;

        #endregion
    }
}
