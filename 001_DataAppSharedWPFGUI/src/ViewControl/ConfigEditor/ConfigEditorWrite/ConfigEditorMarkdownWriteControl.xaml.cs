/*
 * Code-behind for a Markdown settings control. It loads the XAML layout and casts DataContext to
 * ConfigEditorMarkdownModel, which is null with no context and throws on a mismatched type.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorMarkdownWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorMarkdownWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorMarkdownWriteControl()
        {
            // This creates the XAML-declared elements before the control is shown.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorMarkdownModel ViewModel => (ConfigEditorMarkdownModel)this.DataContext;

        #endregion
    }
}
