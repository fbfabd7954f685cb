/*
 * Code-behind for the profile edit panel; it only loads the XAML and exposes its DataContext as
 * the edit model.
 */
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Shared;
using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.View
{
    /// <summary>
    /// Interaction logic for DataProfile_Edit.xaml
    /// </summary>
    public partial class DataProfile_Edit : UserControl
    {
        #region Constructor
        public DataProfile_Edit()
        {
            InitializeComponent();
        }
        #endregion

        #region ViewModel
        /// <summary>
        /// Throws InvalidCastException if DataContext holds another type, and returns null when
        /// DataContext is null.
        /// </summary>
        public DataProfile_EditModel ViewModel => (DataProfile_EditModel)this.DataContext;
        #endregion
    }
}
