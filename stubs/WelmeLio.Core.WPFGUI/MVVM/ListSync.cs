// Stand-in for the vendor framework WelmeLio.Core.MVVM (not available): keeps a bound list of view
// items in step with a model collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;

namespace WelmeLio.Core.MVVM.ListSync
{
    /// <summary>
    /// Mirrors the source models into the target list (one view item per model, in source order).
    /// A source that raises INotifyCollectionChanged is followed as it changes (adds, removes and
    /// moves are applied in place; anything else reloads the target).
    /// </summary>
    public class ObservableToBoundAdaptor<TModel, TItem> : IDisposable
        where TItem : ItemList<TModel>
    {
        private IEnumerable<TModel> _source;
        private BoundItemCollection<TModel, TItem> _target;

        public ObservableToBoundAdaptor(IEnumerable<TModel> source, BoundItemCollection<TModel, TItem> target, bool loadNow)
        {
            _source = source ?? throw new ArgumentNullException(nameof(source));
            _target = target ?? throw new ArgumentNullException(nameof(target));
            if (_source is INotifyCollectionChanged notify)
                notify.CollectionChanged += Source_CollectionChanged;
            if (loadNow)
                _target.LoadModels(_source);
        }

        private void Source_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_target == null)
                return;
            switch (e.Action)
            {
                case NotifyCollectionChangedAction.Add when e.NewItems != null && e.NewStartingIndex >= 0:
                    for (int i = 0; i < e.NewItems.Count; i++)
                        _target.InsertModel(e.NewStartingIndex + i, (TModel)e.NewItems[i]);
                    break;
                case NotifyCollectionChangedAction.Remove when e.OldStartingIndex >= 0 && e.OldStartingIndex < _target.Count:
                    for (int i = 0; i < (e.OldItems?.Count ?? 1); i++)
                        _target.RemoveAt(e.OldStartingIndex);
                    break;
                case NotifyCollectionChangedAction.Move when e.OldStartingIndex >= 0 && e.NewStartingIndex >= 0:
                    _target.Move(e.OldStartingIndex, e.NewStartingIndex);
                    break;
                default:
                    _target.LoadModels(_source);
                    break;
            }
        }

        public void Dispose()
        {
            if (_source is INotifyCollectionChanged notify)
                notify.CollectionChanged -= Source_CollectionChanged;
            _source = null;
            _target = null;
        }
    }
}
