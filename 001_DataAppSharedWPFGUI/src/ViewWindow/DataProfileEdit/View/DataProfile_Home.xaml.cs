using System.Windows;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.View
{
    /// <summary>
    /// Interaction logic for DataProfile_Home.xaml
    /// </summary>
    public partial class DataProfile_Home : UserControl
    {
        #region Instance
        /// <summary>
        /// Constructor
        /// </summary>
        public DataProfile_Home()
        {
            InitializeComponent();
        }
        #endregion
    }
}
