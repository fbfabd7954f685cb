/*
 * Code-behind for the SelectionColumnMarker control. The constructor builds the control from its
 * markup and subscribes to Unloaded. The handler then removes itself, so it runs at most once per
 * control instance.
 */
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;

using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

using System.Windows;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Shared
{
    /// <summary>
    /// Interaction logic for SelectionColumnMarker.xaml
    /// </summary>
    public partial class SelectionColumnMarker
    {
        //**********************

        public SelectionColumnMarker()
        {
            InitializeComponent();

            Unloaded += Control_Unloaded;
        }

        //**********************

        private void Control_Unloaded(object sender, RoutedEventArgs e)
        {
            // Unsubscribing is the whole of the unload handling here; nothing else is released.
            Unloaded -= Control_Unloaded;
        }

        //********************
    }
}
