/*
 * Code-behind for a fixed-width settings control. It loads the XAML layout and exposes DataContext
 * cast to ConfigEditorFixedWidthModel; the cast throws InvalidCastException if any other model is
 * bound.
 */
using System.Windows.Controls;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.ConfigEditorWrite
{
    /// <summary>
    /// Interaction logic for ConfigEditorFixedWidthWriteControl.xaml
    /// </summary>
    public partial class ConfigEditorFixedWidthWriteControl : UserControl
    {
        #region Construction

        public ConfigEditorFixedWidthWriteControl()
        {
            // This creates the XAML-declared children; nothing shows until it runs.
            this.InitializeComponent();
        }

        #endregion

        // -------------------------------------
        #region UI Members

        public ConfigEditorFixedWidthModel ViewModel => (ConfigEditorFixedWidthModel)this.DataContext;

        #endregion
    }
}
