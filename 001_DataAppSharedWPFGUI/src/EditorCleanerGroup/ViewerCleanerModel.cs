/*
 * Presents one data cleaner's rules in five bindable lists: column selectors, row selectors,
 * column, row and cell operators. Assigning CleanerHandle disposes the previous handle and passes
 * its DataCleaner to the DataCleaner setter. That setter disposes the old sync adaptors and builds
 * new ones that mirror the cleaner's five rule collections into the bound lists, each rule wrapped
 * in an ItemList. It then raises change notifications for the lists and opens all five sections.
 * The bound lists are created once and reused for every cleaner, so the view binds to them only
 * once.
 */
using DataApp.Shared.Engine;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.Model;
using System;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using DataApp.Shared.Engine.DataClean.Events;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup
{
	/// <summary>
	/// Also serves as an ICleanerContainer, exposing the Class, Name and DataCleaner members.
	/// </summary>
	public class ViewerCleanerModel : BaseViewModel, ICleanerContainer
	{
        #region Members

        /// <summary>
        /// This view model owns the handle: the CleanerHandle setter disposes it when it is
        /// replaced, and DisposeObject clears it.
        /// </summary>
        private OpenCleanerHandle? _cleanerHandle;
        private DataCleanRules? _dataCleaner;

        /// <summary>
        /// Each bound list is paired with an adaptor field. The lists live as long as this view
        /// model, while the adaptors are rebuilt whenever DataCleaner changes and are null while
        /// there is no cleaner.
        /// </summary>
        private readonly BoundItemCollection<RuleSelectionColumn_Base, ItemList<RuleSelectionColumn_Base>> _viewSelectionColumnRules;
        private ObservableToBoundAdaptor<RuleSelectionColumn_Base, ItemList<RuleSelectionColumn_Base>>? _viewSelectionColumnSyncAdaptor;
        private readonly BoundItemCollection<RuleSelectionRow_Base, ItemList<RuleSelectionRow_Base>> _viewSelectionRowRules;
        private ObservableToBoundAdaptor<RuleSelectionRow_Base, ItemList<RuleSelectionRow_Base>>? _viewSelectionRowSyncAdaptor;

        private readonly BoundItemCollection<RuleOperationColumn_Base, ItemList<RuleOperationColumn_Base>> _viewOperationColumnRules;
        private ObservableToBoundAdaptor<RuleOperationColumn_Base, ItemList<RuleOperationColumn_Base>>? _viewOperationColumnSyncAdaptor;
        private readonly BoundItemCollection<RuleOperationRow_Base, ItemList<RuleOperationRow_Base>> _viewOperationRowRules;
        private ObservableToBoundAdaptor<RuleOperationRow_Base, ItemList<RuleOperationRow_Base>>? _viewOperationRowSyncAdaptor;
        private readonly BoundItemCollection<RuleOperationCell_Base, ItemList<RuleOperationCell_Base>> _viewOperationCellRules;
        private ObservableToBoundAdaptor<RuleOperationCell_Base, ItemList<RuleOperationCell_Base>>? _viewOperationCellSyncAdaptor;

        /// <summary>
        /// Expanded/visible state of each of the five rule sections, set by ExpandPopulated and
        /// exposed through the Show* properties.
        /// </summary>
        private bool _showColumnSelectors;
        private bool _showRowSelectors;
        private bool _showColumnOperators;
        private bool _showRowOperators;
        private bool _showCellOperators;

        #endregion

        #region Constructors

        public ViewerCleanerModel()
		{
            // Each rule is wrapped in an ItemList. DataCleanTemplateSelector looks for a Model
            // property on these items when it picks a template.
            _viewSelectionColumnRules = new BoundItemCollection<RuleSelectionColumn_Base, ItemList<RuleSelectionColumn_Base>>(rule => new ItemList<RuleSelectionColumn_Base>(rule));
            _viewSelectionRowRules = new BoundItemCollection<RuleSelectionRow_Base, ItemList<RuleSelectionRow_Base>>(rule => new ItemList<RuleSelectionRow_Base>(rule));

            _viewOperationColumnRules = new BoundItemCollection<RuleOperationColumn_Base, ItemList<RuleOperationColumn_Base>>(rule => new ItemList<RuleOperationColumn_Base>(rule));
            _viewOperationRowRules = new BoundItemCollection<RuleOperationRow_Base, ItemList<RuleOperationRow_Base>>(rule => new ItemList<RuleOperationRow_Base>(rule));
            _viewOperationCellRules = new BoundItemCollection<RuleOperationCell_Base, ItemList<RuleOperationCell_Base>>(rule => new ItemList<RuleOperationCell_Base>(rule));


            // One shared handler watches all five lists; it only reacts to additions.
            _viewSelectionColumnRules.CollectionChanged += _viewCollectionChanged;
            _viewSelectionRowRules.CollectionChanged += _viewCollectionChanged;

            _viewOperationColumnRules.CollectionChanged += _viewCollectionChanged;
            _viewOperationRowRules.CollectionChanged += _viewCollectionChanged;
            _viewOperationCellRules.CollectionChanged += _viewCollectionChanged;
        }

        #endregion


        #region BaseViewModel

        /// <summary>
        /// Unhooks the list handlers first. Setting CleanerHandle to null then disposes the handle,
        /// and through the DataCleaner setter it disposes all adaptors and detaches CleanerChanged,
        /// before the base disposal runs.
        /// </summary>
        protected override void DisposeObject()
        {
            _viewSelectionColumnRules.CollectionChanged -= _viewCollectionChanged;
            _viewSelectionRowRules.CollectionChanged -= _viewCollectionChanged;

            _viewOperationColumnRules.CollectionChanged -= _viewCollectionChanged;
            _viewOperationRowRules.CollectionChanged -= _viewCollectionChanged;
            _viewOperationCellRules.CollectionChanged -= _viewCollectionChanged;

            CleanerHandle = null;

            base.DisposeObject();
        }

        #endregion

        public string Class => "Cleaner";
		public string? Name => _dataCleaner?.Name;

        public OpenCleanerHandle? CleanerHandle
        {
            get => _cleanerHandle;
            set
            {
                // Assigning the same handle again does nothing, so a handle still in use is never
                // disposed by a repeated assignment.
                if (Equals(_cleanerHandle, value) is false)
                {
                    if (_cleanerHandle is not null)
                    {
                        _cleanerHandle.Dispose();
                        _cleanerHandle = null;
                    }

                    _cleanerHandle = value;

                    // The cleaner always follows the handle; a null handle clears the cleaner and
                    // with it the adaptors.
                    DataCleaner = _cleanerHandle?.DataCleaner;

                    RaisePropertyChanged();
                }
            }
        }

        public DataCleanRules? DataCleaner
        {
            get => _dataCleaner;
            private set
            {
                // Equals stops the rebuild when the same cleaner instance is assigned, as happens
                // when RefreshCleaner finds the handle still returns it.
                if (Equals(_dataCleaner, value) is false)
                {
                    if (_dataCleaner is not null)
                    {
                        // Detach from the old cleaner before its adaptors go, so no change event
                        // from it reaches this model after the switch.
                        _dataCleaner.CleanerChanged -= _dataCleaner_CleanerChanged;

                        // Disposing each adaptor ends the mirroring from the old cleaner's
                        // collections into the shared bound lists.
                        if (_viewSelectionColumnSyncAdaptor is not null)
                        {
                            _viewSelectionColumnSyncAdaptor.Dispose();
                            _viewSelectionColumnSyncAdaptor = null;
                        }
                        if (_viewSelectionRowSyncAdaptor is not null)
                        {
                            _viewSelectionRowSyncAdaptor.Dispose();
                            _viewSelectionRowSyncAdaptor = null;
                        }

                        if (_viewOperationColumnSyncAdaptor is not null)
                        {
                            _viewOperationColumnSyncAdaptor.Dispose();
                            _viewOperationColumnSyncAdaptor = null;
                        }
                        if (_viewOperationRowSyncAdaptor is not null)
                        {
                            _viewOperationRowSyncAdaptor.Dispose();
                            _viewOperationRowSyncAdaptor = null;
                        }
                        if (_viewOperationCellSyncAdaptor is not null)
                        {
                            _viewOperationCellSyncAdaptor.Dispose();
                            _viewOperationCellSyncAdaptor = null;
                        }
                    }

                    _dataCleaner = value;

                    if (_dataCleaner is not null)
                    {
                        // Each adaptor links one of the cleaner's rule collections to the matching
                        // bound list, so changes made in the cleaner's collections appear in the
                        // view lists.
                        _viewSelectionColumnSyncAdaptor = new ObservableToBoundAdaptor<RuleSelectionColumn_Base, ItemList<RuleSelectionColumn_Base>>(_dataCleaner.ColumnSelectors, _viewSelectionColumnRules, true);
                        _viewSelectionRowSyncAdaptor = new ObservableToBoundAdaptor<RuleSelectionRow_Base, ItemList<RuleSelectionRow_Base>>(_dataCleaner.RowSelectors, _viewSelectionRowRules, true);

                        _viewOperationColumnSyncAdaptor = new ObservableToBoundAdaptor<RuleOperationColumn_Base, ItemList<RuleOperationColumn_Base>>(_dataCleaner.ColumnOperators, _viewOperationColumnRules, true);
                        _viewOperationRowSyncAdaptor = new ObservableToBoundAdaptor<RuleOperationRow_Base, ItemList<RuleOperationRow_Base>>(_dataCleaner.RowOperators, _viewOperationRowRules, true);
                        _viewOperationCellSyncAdaptor = new ObservableToBoundAdaptor<RuleOperationCell_Base, ItemList<RuleOperationCell_Base>>(_dataCleaner.CellOperators, _viewOperationCellRules, true);

                        _dataCleaner.CleanerChanged += _dataCleaner_CleanerChanged;
                    }

                    // The list properties return the same instances every time, but they are
                    // raised anyway so bindings re-read them after a cleaner switch, together with
                    // HaveCleaner.
                    RaisePropertyChanged();
                    RaisePropertyChanged(nameof(HaveCleaner));

                    RaisePropertyChanged(nameof(ViewSelectionColumnRules));
                    RaisePropertyChanged(nameof(ViewSelectionRowRules));

                    RaisePropertyChanged(nameof(ViewOperationColumnRules));
                    RaisePropertyChanged(nameof(ViewOperationRowRules));
                    RaisePropertyChanged(nameof(ViewOperationCellRules));

                    // force = true opens all five sections after every cleaner change, even empty
                    // ones.
                    ExpandPopulated(true);
                }
            }
        }

        public bool HaveCleaner => _dataCleaner is not null;
        /// <summary>
        /// False when there is no cleaner; otherwise it asks the cleaner itself each time it is
        /// read.
        /// </summary>
        public bool HasCleanerChanged => _dataCleaner?.HasChanged() is true;

        public BoundItemCollection<RuleSelectionColumn_Base, ItemList<RuleSelectionColumn_Base>> ViewSelectionColumnRules => _viewSelectionColumnRules;
        public BoundItemCollection<RuleSelectionRow_Base, ItemList<RuleSelectionRow_Base>> ViewSelectionRowRules => _viewSelectionRowRules;

        public BoundItemCollection<RuleOperationColumn_Base, ItemList<RuleOperationColumn_Base>> ViewOperationColumnRules => _viewOperationColumnRules;
        public BoundItemCollection<RuleOperationRow_Base, ItemList<RuleOperationRow_Base>> ViewOperationRowRules => _viewOperationRowRules;
        public BoundItemCollection<RuleOperationCell_Base, ItemList<RuleOperationCell_Base>> ViewOperationCellRules => _viewOperationCellRules;

        public bool ShowColumnSelectors
        {
            get => _showColumnSelectors;
            set => SetAndNotify(ref _showColumnSelectors, value);
        }
        public bool ShowRowSelectors
        {
            get => _showRowSelectors;
            set => SetAndNotify(ref _showRowSelectors, value);
        }
        public bool ShowColumnOperators
        {
            get => _showColumnOperators;
            set => SetAndNotify(ref _showColumnOperators, value);
        }
        public bool ShowRowOperators
        {
            get => _showRowOperators;
            set => SetAndNotify(ref _showRowOperators, value);
        }
        public bool ShowCellOperators
        {
            get => _showCellOperators;
            set => SetAndNotify(ref _showCellOperators, value);
        }

        /// <summary>
        /// Reads the handle's current DataCleaner again. If it returns the same instance nothing
        /// happens; if it returns a different one, the adaptors are rebuilt and the sections are
        /// reopened.
        /// </summary>
        public void RefreshCleaner()
        {
            DataCleaner = _cleanerHandle?.DataCleaner;
        }

        private void _dataCleaner_CleanerChanged(object? sender, CleanerChangeEventArgs e)
        {
        }
        /// <summary>
        /// Only Add actions are handled, for any of the five lists. Remove, Move, Replace and Reset
        /// are ignored.
        /// </summary>
        private void _viewCollectionChanged(object? sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    // The UndoRedo value is read and discarded, so only the getter's own effect
                    // matters here.
                    _ = _dataCleaner!.UndoBroker.UndoRedo;
                    break;
            }
        }

        /// <summary>
        /// Returns the first added item cast to T, or null when nothing was added or that item is
        /// not a T.
        /// </summary>
        private static T? GetFirstNewItem<T>(NotifyCollectionChangedEventArgs e) where T : class
        {
            if (e.NewItems.Count > 0) { return e.NewItems[0] as T; }

            return null;
        }
        /// <summary>
        /// Same as GetFirstNewItem, but for the first removed item.
        /// </summary>
        private static T? GetFirstOldItem<T>(NotifyCollectionChangedEventArgs e) where T : class
        {
            if (e.OldItems.Count > 0) { return e.OldItems[0] as T; }

            return null;
        }

        /// <summary>
        /// With force = true every section is shown. With force = false only non-empty ones are:
        /// for example, 2 column selectors and 0 row selectors give ShowColumnSelectors = true and
        /// ShowRowSelectors = false. SetAndNotify is used, so bindings see each change.
        /// </summary>
        private void ExpandPopulated(bool force)
        {
            ShowColumnSelectors = force || _viewSelectionColumnRules.Count > 0;
            ShowRowSelectors = force || _viewSelectionRowRules.Count > 0;

            ShowColumnOperators = force || _viewOperationColumnRules.Count > 0;
            ShowRowOperators = force || _viewOperationRowRules.Count > 0;
            ShowCellOperators = force || _viewOperationCellRules.Count > 0;
        }
    }
}
