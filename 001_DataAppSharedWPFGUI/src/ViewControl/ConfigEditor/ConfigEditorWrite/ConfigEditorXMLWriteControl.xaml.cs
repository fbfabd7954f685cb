/*
 * Code-behind for an XML settings control. It builds its XAML layout and reads DataContext as a
 * ConfigEditorXMLModel; that cast throws if a different model is bound.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorXMLWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorXMLWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorXMLWriteControl()
        {
            // This creates the XAML-defined content of the control.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorXMLModel ViewModel => (ConfigEditorXMLModel)this.DataContext;

        #endregion
    }
}
