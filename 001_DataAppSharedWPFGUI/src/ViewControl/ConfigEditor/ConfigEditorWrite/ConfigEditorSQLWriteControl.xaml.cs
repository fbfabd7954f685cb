/*
 * Code-behind for an SQL settings control. It builds its XAML content and exposes DataContext as a
 * ConfigEditorSQLModel; any other bound type makes the getter throw.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorSQLWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorSQLWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorSQLWriteControl()
        {
            // This loads the control's XAML-defined children.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorSQLModel ViewModel => (ConfigEditorSQLModel)this.DataContext;

        #endregion
    }
}
