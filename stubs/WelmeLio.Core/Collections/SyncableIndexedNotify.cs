// Stand-in for the vendor framework WelmeLio.Core (not available): an indexed list that counts its
// changes and reports each one through OnCollectionChanged, to listeners of CollectionChanged and
// to WPF lists (INotifyCollectionChanged).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using PropertyChangedEventArgs = System.ComponentModel.PropertyChangedEventArgs;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.Interfaces;

namespace WelmeLio.Core.Collections.Events
{
    /// <summary>A change of an indexed list: what happened and at which index.</summary>
    public class CollectionChangeEventIndexedEventArgs<T> : EventArgs
    {
        public CollectionChangeEventIndexedEventArgs(CollectionChangeAction changeAction, int index)
        {
            ChangeAction = changeAction;
            Index = index;
        }

        public CollectionChangeAction ChangeAction { get; }

        public int Index { get; }
    }

    public delegate void CollectionChangeEventIndexedHandler<T>(IObservableCollectionIndexed<T> sender, CollectionChangeEventIndexedEventArgs<T> args);
}

namespace WelmeLio.Core.Collections.Interfaces
{
    /// <summary>An indexed list that tells of its changes.</summary>
    public interface IObservableCollectionIndexed<T> : IReadOnlyList<T>
    {
        event CollectionChangeEventIndexedHandler<T> CollectionChanged;
    }
}

namespace WelmeLio.Core.Collections
{
    public class SyncableIndexedNotify<T> : IList<T>, IList, IObservableCollectionIndexed<T>, INotifyCollectionChanged
    {
        private readonly List<T> _items = new List<T>();
        private int _changeCount;
        private NotifyCollectionChangedEventHandler _notifyCollectionChanged;

        /// <summary>Raised after each change, with the index it happened at.</summary>
        public event CollectionChangeEventIndexedHandler<T> CollectionChanged;

        event NotifyCollectionChangedEventHandler INotifyCollectionChanged.CollectionChanged
        {
            add => _notifyCollectionChanged += value;
            remove => _notifyCollectionChanged -= value;
        }

        public SyncableIndexedNotify() { }

        public SyncableIndexedNotify(IEnumerable<T> items)
        {
            if (items != null)
                foreach (var item in items)
                    Add(item);
            _changeCount = 0;
        }

        public int Count => _items.Count;

        /// <summary>Number of changes since the last <see cref="ChangeCountReset"/>.</summary>
        public int ChangeCount => _changeCount;

        public T this[int index]
        {
            get => _items[index];
            set
            {
                var oldItem = _items[index];
                _items[index] = value;
                _changeCount++;
                OnCollectionChanged(CollectionChangeAction.Replace, index);
                Raise(CollectionChangeAction.Replace, index, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Replace, value, oldItem, index));
            }
        }

        /// <summary>Clears the change count and returns the count it had.</summary>
        public int ChangeCountReset()
        {
            int count = _changeCount;
            _changeCount = 0;
            return count;
        }

        /// <summary>Returns false to refuse an item that is added or inserted.</summary>
        protected virtual bool OnAddFilter(T item) => true;

        protected virtual void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex) { }

        protected virtual void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex) { }

        /// <summary>Reports a property change of an item as a change of that item in the list.</summary>
        protected void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            int index = sender is T item ? _items.IndexOf(item) : -1;
            if (index < 0)
                return;
            _changeCount++;
            Raise(CollectionChangeAction.ChangeItem, index, null);
        }

        private void Raise(CollectionChangeAction changeAction, int index, NotifyCollectionChangedEventArgs args)
        {
            CollectionChanged?.Invoke(this, new CollectionChangeEventIndexedEventArgs<T>(changeAction, index));
            if (args != null)
                _notifyCollectionChanged?.Invoke(this, args);
        }

        public void Add(T item) => Insert(_items.Count, item);

        public void Insert(int index, T item)
        {
            if (!OnAddFilter(item))
                return;
            _items.Insert(index, item);
            _changeCount++;
            OnCollectionChanged(CollectionChangeAction.Add, index);
            Raise(CollectionChangeAction.Add, index, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Add, item, index));
        }

        public void Load(IEnumerable<T> items)
        {
            Clear();
            foreach (var item in items)
                Add(item);
        }

        public bool Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
                return false;
            RemoveAt(index);
            return true;
        }

        /// <summary>Removes every item that matches; returns how many went.</summary>
        public int Remove(Predicate<T> match)
        {
            int removed = 0;
            for (int index = _items.Count - 1; index >= 0; index--)
            {
                if (match(_items[index]))
                {
                    RemoveAt(index);
                    removed++;
                }
            }
            return removed;
        }

        /// <summary>The item is still in the list when the Remove notice is raised.</summary>
        public void RemoveAt(int index)
        {
            OnCollectionChanged(CollectionChangeAction.Remove, index);
            var item = _items[index];
            _items.RemoveAt(index);
            _changeCount++;
            Raise(CollectionChangeAction.Remove, index, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Remove, item, index));
        }

        public void Clear()
        {
            OnCollectionChanged(CollectionChangeAction.Clear, 0);
            _items.Clear();
            _changeCount++;
            OnCollectionChanged(CollectionChangeAction.Reset, 0);
            Raise(CollectionChangeAction.Reset, 0, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Moves the item at <paramref name="index"/> by <paramref name="offset"/> places.</summary>
        public void MoveItem(int index, int offset)
        {
            int target = index + offset;
            if (offset == 0 || index < 0 || index >= _items.Count || target < 0 || target >= _items.Count)
                return;
            var item = _items[index];
            _items.RemoveAt(index);
            _items.Insert(target, item);
            _changeCount++;
            OnCollectionChanged(CollectionChangeAction.Move, index, target);
            Raise(CollectionChangeAction.Move, target, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Move, item, target, index));
        }

        public int IndexOf(T item) => _items.IndexOf(item);

        public int IndexOf(Predicate<T> match) => _items.FindIndex(match);

        public bool Contains(T item) => _items.Contains(item);

        public void CopyTo(T[] array, int arrayIndex) => _items.CopyTo(array, arrayIndex);

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();

        bool ICollection<T>.IsReadOnly => false;

        #region IList

        object IList.this[int index] { get => _items[index]; set => this[index] = (T)value; }
        bool IList.IsReadOnly => false;
        bool IList.IsFixedSize => false;
        int IList.Add(object value) { Add((T)value); return Count - 1; }
        bool IList.Contains(object value) => value is T item && Contains(item);
        int IList.IndexOf(object value) => value is T item ? IndexOf(item) : -1;
        void IList.Insert(int index, object value) => Insert(index, (T)value);
        void IList.Remove(object value) { if (value is T item) Remove(item); }
        void ICollection.CopyTo(Array array, int index) => ((ICollection)_items).CopyTo(array, index);
        bool ICollection.IsSynchronized => false;
        object ICollection.SyncRoot => this;

        #endregion
    }
}
