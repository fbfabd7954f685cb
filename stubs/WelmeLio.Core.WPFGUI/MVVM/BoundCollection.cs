// Stand-in for the vendor framework WelmeLio.Core.MVVM (not available): an observable list for
// binding, with hooks as items come and go and a relay for item property changes.
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.CompilerServices;
using WelmeLio.Core.MVVM.ViewModel.Events;

namespace WelmeLio.Core.MVVM.ViewModel.Events
{
    public class ModelPropertyChangedEventArgs<T> : EventArgs
    {
        public ModelPropertyChangedEventArgs(T model, string propertyName)
        {
            Model = model;
            PropertyName = propertyName;
        }

        public T Model { get; }

        public string PropertyName { get; }
    }
}

namespace WelmeLio.Core.MVVM.ViewModel
{
    public class BoundCollection<T> : ObservableCollection<T>
    {
        public event EventHandler<ModelPropertyChangedEventArgs<T>> ModelPropertyChanged;

        /// <summary>Replaces the contents with the given items, announced as one reset of the list.</summary>
        public void Load(IEnumerable<T> items)
        {
            CheckReentrancy();
            OnListClearing();
            Items.Clear();
            foreach (var item in items ?? Enumerable.Empty<T>())
            {
                OnItemAdded(item);
                Items.Add(item);
            }
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }

        /// <summary>Called when an item is about to be added, before the addition is announced.</summary>
        protected virtual void OnItemAdded(T item) { }

        protected virtual void OnItemRemoving(T item) { }

        protected virtual void OnListClearing() { }

        protected virtual void OnModelPropertyChanged(T item, string propertyName)
        {
            ModelPropertyChanged?.Invoke(this, new ModelPropertyChangedEventArgs<T>(item, propertyName));
        }

        protected bool SetAndNotify<TValue>(ref TValue field, TValue value, [CallerMemberName] string propertyName = null)
        {
            if (EqualityComparer<TValue>.Default.Equals(field, value))
                return false;
            field = value;
            OnPropertyChanged(new PropertyChangedEventArgs(propertyName));
            return true;
        }

        protected override void InsertItem(int index, T item)
        {
            OnItemAdded(item);
            base.InsertItem(index, item);
        }

        protected override void SetItem(int index, T item)
        {
            OnItemRemoving(this[index]);
            OnItemAdded(item);
            base.SetItem(index, item);
        }

        protected override void RemoveItem(int index)
        {
            OnItemRemoving(this[index]);
            base.RemoveItem(index);
        }

        protected override void ClearItems()
        {
            OnListClearing();
            base.ClearItems();
        }
    }
}
