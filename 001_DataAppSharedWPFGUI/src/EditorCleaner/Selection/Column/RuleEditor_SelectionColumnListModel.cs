/*
 * View model for a column selection rule made of an explicit list of ColumnMarker entries. The
 * constructor hands the rule's Columns collection and a bound view collection to an adaptor, and
 * the view binds to that collection as ViewColumns. The add and delete commands change only the
 * rule's model collections and never touch ViewColumns directly. DisposeObject detaches the
 * collection handler and disposes the adaptor before the base cleanup runs.
 */
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq.Expressions;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Selection.Column
{
    public class RuleEditor_SelectionColumnListModel : RuleEditorModel_Base<RuleSelectionColumn_List>
    {
        private readonly BoundItemCollection<ColumnMarker, ItemList<ColumnMarker>> _viewColumnMarkers;

        private ObservableToBoundAdaptor<ColumnMarker, ItemList<ColumnMarker>> _viewColumnMarkersAdaptor;

        private RelayCommand _cmdAddColumn;
        private RelayCommand _relayCmdDelete;

        public RuleEditor_SelectionColumnListModel(ICleanerContainer documentContainer, RuleSelectionColumn_List ruleEdit)
            : base(documentContainer, ruleEdit)
        {
            // The factory wraps each ColumnMarker model in an ItemSelect<ColumnMarker>, and the
            // collection is typed by ItemList<ColumnMarker>, the type ActionDelete tests its
            // parameter against.
            _viewColumnMarkers = new BoundItemCollection<ColumnMarker, ItemList<ColumnMarker>>(rule => new ItemSelect<ColumnMarker>(rule));

            // The rule's Columns is the source and _viewColumnMarkers the target; the adaptor
            // lives until DisposeObject.
            _viewColumnMarkersAdaptor = new ObservableToBoundAdaptor<ColumnMarker, ItemList<ColumnMarker>>(ruleEdit.Columns, _viewColumnMarkers, true);

            _viewColumnMarkers.CollectionChanged += _viewColumnMarkers_CollectionChanged;
        }

        protected override void DisposeObject()
        {
            // The handler is detached before the adaptor is disposed and set to null, so a
            // repeated DisposeObject call skips the adaptor through the null-conditional call.
            _viewColumnMarkers.CollectionChanged -= _viewColumnMarkers_CollectionChanged;

            _viewColumnMarkersAdaptor?.Dispose();
            _viewColumnMarkersAdaptor = null;

            base.DisposeObject();
        }

        public BoundItemCollection<ColumnMarker, ItemList<ColumnMarker>> ViewColumns => _viewColumnMarkers;

        /// <summary>
        /// Builds the display list of ColumnMarker.NameCompareType values through the Enum helper,
        /// for binding in the view.
        /// </summary>
        public IEnumerable<ListEntry<ColumnMarker.NameCompareType>> NameCompareTypes => Enum<ColumnMarker.NameCompareType>.GetDisplayList();

        /// <summary>
        /// Both commands are created on first read and then reused. CanAddColumn always returns
        /// true, so adding is never disabled.
        /// </summary>
        public ICommand CommandAddColumn => _cmdAddColumn ?? (_cmdAddColumn = new RelayCommand(ActionAddColumn, CanAddColumn));
        public RelayCommand CommandDelete => _relayCmdDelete ?? (_relayCmdDelete = new RelayCommand(ActionDelete));


        private void ActionAddColumn(object objParam)
        {
            // Appends a blank marker to the rule's Columns, not to ViewColumns, which are not
            // changed here.
            Rule.Columns.Add(new ColumnMarker());
        }

        private bool CanAddColumn(object objParam)
        {
            return true;
        }
        private void ActionDelete(object objParam)
        {
            // Only an ItemList<ColumnMarker> wrapper is acted on, and any other parameter, null
            // included, is ignored. The marker is removed from the container returned by
            // GetContainer, at the position found by IndexOf.
            if (objParam is ItemList<ColumnMarker> columnMarker)
            {
                ICleanRuleContainer container = columnMarker.Model.GetContainer();
                int index = container.IndexOf(columnMarker.Model);
                container.RemoveAt(index);
            }
        }
        private void _viewColumnMarkers_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add:
                    break;
                case NotifyCollectionChangedAction.Remove:
                    break;
                case NotifyCollectionChangedAction.Replace:
                    break;
                case NotifyCollectionChangedAction.Move:
                    break;
                case NotifyCollectionChangedAction.Reset:
                    break;
            }
        }
    }
}
