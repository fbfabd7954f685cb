using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup
{
    /// <summary>
    /// Interaction logic for ViewerCleaner.xaml
    /// </summary>
    public partial class ViewerCleaner : UserControl
    {
        /// <summary>
        /// Initialise a <see cref="ViewerCleaner"/>.
        /// </summary>
        public ViewerCleaner()
        {
            this.InitializeComponent();
            // The collection is created empty on first access, so only bindings already in it at
            // this point are attached to the control.
            this.CommandBindings.AddRange(RoutedCommandBindings);
        }

        /// <summary>
        /// The view model object for this control.
        /// </summary>
        /// <remarks>
        /// Throws an exception if the data context is not a 
        /// <see cref="ViewerCleanerModel"/>.
        /// </remarks>
        public ViewerCleanerModel ViewModel
        {
            get
            {
                // A null DataContext yields null here; any other non-ViewerCleanerModel value
                // throws InvalidCastException.
                return (ViewerCleanerModel)this.DataContext;
            }
        }

        /// <summary>
        /// Command bindings.
        /// </summary>
        private CommandBindingCollection _routedCommandBindings;

        /// <summary>
        /// The property value for <see cref="RoutedCommandBindings"/>.
        /// </summary>
        private CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                if (_routedCommandBindings == null)
                {
                    _routedCommandBindings = new CommandBindingCollection();
                }
                return _routedCommandBindings;
            }
        }

        /// <summary>
        /// Respond to 'preview mouse right button down' events.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        /// <remarks>
        /// 'Right' clicks can make list view items 'selected' if they were not
        /// already selected.
        /// This method 'fixes' that problem by delaying 'selected item' update
        /// until 'left click'.
        /// This problem only affects multi-selection capable list box controls.
        /// </remarks>
        private void ListBox_PreviewMouseRightButtonDown(object sender, MouseButtonEventArgs e)
        {
            // First, change the 'focus'.
            // This is to make data bindings with 'the window's default button' set
            // 'AlwaysActive = true' work correctly.
            // The data bindings in question need to selectively update their
            // source as they lose focus - but they can only work as desired
            // if this control is 'shuffled' before the mouse 'click' is 'resolved'
            // into 'selection'.
            ListBox subject = sender as ListBox;
            // Senders that are not ListBox controls are ignored and the event keeps routing.
            if (subject != null)
            {
                // Focus moves before the click resolves so lost-focus bindings commit their values
                // first.
                subject.Focus();
                // Handling the event prevents the right-click from selecting the item under the
                // pointer.
                e.Handled = true;
            }
        }
    }
}
