/*
 * Code-behind for a CSV settings control. It loads its XAML layout and casts DataContext to
 * ConfigEditorCSVModel, which gives null when no context is set and throws when another type is
 * bound.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorCSVWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorCSVWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorCSVWriteControl()
        {
            // This builds the elements declared in the XAML, so it must run before any of them is
            // used.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorCSVModel ViewModel => (ConfigEditorCSVModel)this.DataContext;

        #endregion
    }
}
