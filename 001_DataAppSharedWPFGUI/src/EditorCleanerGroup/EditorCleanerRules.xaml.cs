using System.Collections;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interop;

using WelmeLio.Core.MVVM.Interface;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup
{
    /// <summary>
    /// Interaction logic for EditorCleanerRules.xaml
    /// </summary>
    public partial class EditorCleanerRules : UserControl
    {
        /// <summary>
        /// Initalise an <see cref="EditorCleanerRules"/>.
        /// </summary>
        public EditorCleanerRules()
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
        /// <see cref="EditorCleanerModel"/>.
        /// </remarks>
        public EditorCleanerModel ViewModel
        {
            get
            {
                // A null DataContext yields null here; any other non-EditorCleanerModel value
                // throws InvalidCastException.
                return (EditorCleanerModel)this.DataContext;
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
        private void ListBox_PreviewMouseRightButtonDown
            (object sender, MouseButtonEventArgs e)
        {
            // First, change the 'focus'.
            // This is to make data bindings with 'the window's default button' set
            // 'AlwaysActive = true' work correctly.
            // The data bindings in question need to selectively update their
            // source as they lose focus - but they can only work as desired
            // if this control is 'shuffled' before the mouse 'click' is 'resolved'
            // into 'selection'.
            ListBox subject = sender as ListBox;
            // Senders that are not ListBox controls are ignored, and the event keeps routing
            // normally.
            if (subject != null)
            {
                // Focus moves first so bindings that update their source on lost focus commit
                // before anything else reacts to the click.
                subject.Focus();
                // Marking the event handled stops the ListBox from turning the right-click into a
                // selection change, so the current multi-selection stays intact.
                e.Handled = true;
            }
        }

        /// <summary>
        /// Respond to 'selection changed' events.
        /// </summary>
        /// <param name="sender">Event source.</param>
        /// <param name="e">Event arguments.</param>
        private void ListBox_SelectionChanged
            (object sender, SelectionChangedEventArgs e)
        {
            ListBox view = sender as ListBox;
            // A null sender or an ItemsSource that does not resolve to an IListCollectionSelect
            // leaves the source untouched.
            IListCollectionSelect source = FindSource(view?.ItemsSource);
            if (source != null)
            {
                // Virtualised item containers may not exist for every item, so the selection delta
                // is pushed to the source model rather than read back from containers.
                source.UpdateVirtualisedViewItems(e.AddedItems, e.RemovedItems);
                // Nothing added and several items removed, for example three items selected and
                // then one of them clicked (two removed, none added), is treated as a bulk
                // deselect. Every source item outside the ListBox's SelectedItems is then reset to
                // unselected, keeping the shared model in step.
                if (e.AddedItems.Count == 0 && e.RemovedItems.Count > 1)
                {
                    source.UpdateViewItemsNotIn(view.SelectedItems, false);
                }
            }
        }

        /// <summary>
        /// Find last known source collection for the given item collection.
        /// </summary>
        /// <param name="source">Item collection to look up.</param>
        /// <returns>'Encapsulating' accessor, if any.</returns>
        private IListCollectionSelect FindSource(IEnumerable source)
        {
            // ItemsSource may be bound directly to the source collection or to a CollectionView
            // wrapping it; both forms are checked, in that order.
            return
                source as IListCollectionSelect
                ??
                (source as CollectionView)?.SourceCollection as IListCollectionSelect;
        }
    }
}
