/*
 * Editor view model for a simple row filter rule, which holds a list of RowFilter entries. The
 * view edits those entries through ViewFilters, a bound collection of item wrappers linked to the
 * rule's Filters list by an adaptor created in the constructor. CommandAddFilter appends a new
 * RowFilter to Rule.Filters. CommandDelete removes a wrapped filter from the container its model
 * reports. ValueCompareTypes supplies the choices for each filter's comparison type. DisposeObject
 * detaches the collection handler and disposes the adaptor before the base cleanup runs.
 */
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.MVVM.Helper;
using DataApp.Shared.Engine.DataClean.Helper;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Row
{
    public class RuleEditor_SelectionRowFilterSimpleModel : RuleEditorModel_Base<RuleSelectionRow_FilterSimple>
    {

        //******************
        private readonly BoundItemCollection<RowFilter, ItemList<RowFilter>> _viewRowFilters;
        /// <summary>
        /// Not readonly because DisposeObject sets it to null after disposing it.
        /// </summary>
        private ObservableToBoundAdaptor<RowFilter, ItemList<RowFilter>> _viewRowFiltersAdaptor;

        //******************

        public RuleEditor_SelectionRowFilterSimpleModel(ICleanerContainer documentContainer, RuleSelectionRow_FilterSimple ruleEdit) : base(documentContainer, ruleEdit)
        {

            //******************

            _viewRowFilters = new BoundItemCollection<RowFilter, ItemList<RowFilter>>(
                (rule) =>
                {
                    // Factory the bound collection calls for each RowFilter it takes in: each
                    // filter is wrapped in an ItemSelect and stored as an ItemList entry.
                    return new ItemSelect<RowFilter>(rule);
                }
            );

            // Links the rule's own Filters list to the bound view collection, so the view shows
            // the rule's filters rather than a separate copy.
            _viewRowFiltersAdaptor = new ObservableToBoundAdaptor<RowFilter, ItemList<RowFilter>>(
                ruleEdit.Filters,
                _viewRowFilters,
                true
            );

            // This subscription is removed in DisposeObject, so both places must name the same
            // handler method.
            _viewRowFilters.CollectionChanged += _viewRowFilters_CollectionChanged;
        }

        //******************

        protected override void DisposeObject()
        {

            //******************

            _viewRowFilters.CollectionChanged -= _viewRowFilters_CollectionChanged;

            // The null check and the reset below let a second DisposeObject call skip the adaptor
            // instead of disposing it twice.
            if(_viewRowFiltersAdaptor != null)
            {
                _viewRowFiltersAdaptor.Dispose();
                _viewRowFiltersAdaptor = null;
            }

            // Base cleanup runs last, after this class has released its own adaptor and handler.
            base.DisposeObject();
        }

        //*************

        public IEnumerable<ListEntry<RowFilter.ValueCompareType>> ValueCompareTypes
        {
            get
            {
                // Builds a fresh display list of ValueCompareType entries on each read of the
                // property.
                return Enum<RowFilter.ValueCompareType>.GetDisplayList();
            }
        }

        public BoundItemCollection<RowFilter, ItemList<RowFilter>> ViewFilters
        {
            get
            {
                return _viewRowFilters;
            }
        }


        //**************

        RelayCommand cmdAddFilter;

        public ICommand CommandAddFilter
        {
            get
            {
                // Created on first read and reused after that. CanAddFilter returns true for any
                // parameter, so the command never reports itself disabled.
                return cmdAddFilter ?? (cmdAddFilter = new RelayCommand(ActionAddFilter, CanAddFilter));
            }
        }

        private void ActionAddFilter(object objParam)
        {
            // The new filter goes into the rule's own Filters list, not into ViewFilters.
            Rule.Filters.Add(new RowFilter());
        }
        private bool CanAddFilter(object objParam)
        {
            //**********************

            return true;
        }

        //**************

        RelayCommand cmdDeleteFilter;

        public RelayCommand CommandDelete
        {
            get
            {
                // Built lazily like CommandAddFilter, but no can-execute method is passed.
                return cmdDeleteFilter ?? (cmdDeleteFilter = new RelayCommand(ActionDelete));
            }
        }

        private void ActionDelete(object objParam)
        {

            //******************

            ItemList<RowFilter> itemList = objParam as ItemList<RowFilter>;

            // The command parameter must be the ItemList wrapper of a filter row; a null parameter
            // or one of another type makes the command do nothing.
            if(itemList != null)
            {

                //**************
                ICleanRuleContainer container = itemList.Model.GetContainer();

                // The filter's position is looked up in the container returned by its
                // GetContainer, and that same position is removed. For example, the third entry
                // has index 2 and is removed with RemoveAt(2).
                int idx = container.IndexOf(itemList.Model);

                container.RemoveAt(idx);
            }


        }

        //**********

        private void _viewRowFilters_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
        }

        //********************

        protected override void OnRuleChanged(string propertyName)
        {
            base.OnRuleChanged(propertyName);
        }
    }
}
