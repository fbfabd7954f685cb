/*
 * Code-behind for an HTML settings control. It builds its XAML content and reads DataContext as a
 * ConfigEditorHTMLModel, yielding null when unset and throwing when the bound object is another
 * type.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorHTMLWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorHTMLWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorHTMLWriteControl()
        {
            // This loads the markup defined in the XAML for this control.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorHTMLModel ViewModel => (ConfigEditorHTMLModel)this.DataContext;

        #endregion
    }
}
