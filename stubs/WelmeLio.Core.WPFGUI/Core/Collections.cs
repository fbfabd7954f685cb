// Stand-in for the vendor framework WelmeLio.Core (not available; WPF-only parts): a list that
// only its owner changes, reporting each change through OnCollectionChanged.
using System;
using System.Collections;
using System.Collections.Generic;
using WelmeLio.Core.Collections.Events;

namespace WelmeLio.Core.Collections
{
    public class SyncableIndexedReadonly<T> : IReadOnlyList<T>
    {
        private readonly List<T> _items = new List<T>();

        public int Count => _items.Count;

        public T this[int index] => _items[index];

        public int IndexOf(T item) => _items.IndexOf(item);

        public bool Contains(T item) => _items.Contains(item);

        /// <summary>The first item that matches, or default.</summary>
        public T Find(Predicate<T> match) => _items.Find(match);

        /// <summary>The index of the first item that matches, or -1.</summary>
        public int FindIndex(Predicate<T> match) => _items.FindIndex(match);

        protected void _Add(T item)
        {
            _items.Add(item);
            OnCollectionChanged(CollectionChangeAction.Add, _items.Count - 1);
        }

        protected bool _Remove(T item)
        {
            int index = _items.IndexOf(item);
            if (index < 0)
                return false;
            OnCollectionChanged(CollectionChangeAction.Remove, index);
            _items.RemoveAt(index);
            return true;
        }

        protected virtual void OnCollectionChanged(CollectionChangeAction changeAction, int index) { }

        public IEnumerator<T> GetEnumerator() => _items.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _items.GetEnumerator();
    }
}
