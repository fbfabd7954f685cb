/*
 * Code-behind for a user control that adds no behaviour beyond loading its markup layout.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;


namespace DataApp.Shared.WPFGUI.EditorCleanerGroup
{
    /// <summary>
    /// Interaction logic for EditorCleanerPallete.xaml
    /// </summary>
    public partial class EditorCleanerPallete : UserControl
    {
        public EditorCleanerPallete()
        {
            // Without this call, the markup's elements are never created.
            this.InitializeComponent();
        }

    }
}
