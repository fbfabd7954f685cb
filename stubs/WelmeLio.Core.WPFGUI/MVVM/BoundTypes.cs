// Stand-in for the vendor framework WelmeLio.Core.MVVM (not available): view items that wrap a
// model, bound lists of them, and selection over such a list.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.Interface;
using WelmeLio.Core.MVVM.ViewModel;

namespace WelmeLio.Core.MVVM.Interface
{
    /// <summary>A list whose items carry a selection that a view reports back to.</summary>
    public interface IListCollectionSelect
    {
        void UpdateVirtualisedViewItems(IList addedItems, IList removedItems);

        void UpdateViewItemsNotIn(IList items, bool selected);
    }
}

namespace WelmeLio.Core.MVVM.ViewModel.BoundTypes
{
    public interface ISelectableItem
    {
        bool IsSelected { get; set; }
    }

    /// <summary>A view item holding one model.</summary>
    public class ItemList<TModel> : NotificationObject
    {
        public ItemList(TModel model)
        {
            Model = model;
        }

        public TModel Model { get; }

        public override string ToString() => Model?.ToString() ?? string.Empty;
    }

    /// <summary>A view item that can be selected.</summary>
    public class ItemSelect<TModel> : ItemList<TModel>, ISelectableItem
    {
        private bool _isSelected;

        public ItemSelect(TModel model) : base(model) { }

        public bool IsSelected
        {
            get => _isSelected;
            set => SetAndNotify(ref _isSelected, value);
        }
    }

    /// <summary>A selectable view item that can be put into edit mode.</summary>
    public class ItemEdit<TModel> : ItemSelect<TModel>
    {
        private bool _isEditing;

        public ItemEdit(TModel model) : base(model) { }

        public bool IsEditing
        {
            get => _isEditing;
            set => SetAndNotify(ref _isEditing, value);
        }
    }

    /// <summary>A bound list of view items made from models by the given factory.</summary>
    public class BoundItemCollection<TModel, TItem> : BoundCollection<TItem>
        where TItem : ItemList<TModel>
    {
        private readonly Func<TModel, TItem> _factory;

        public BoundItemCollection(Func<TModel, TItem> factory)
        {
            _factory = factory ?? throw new ArgumentNullException(nameof(factory));
        }

        /// <summary>The item that holds the model, or null.</summary>
        public TItem this[TModel model]
        {
            get
            {
                int index = IndexOfModel(model);
                return index >= 0 ? this[index] : null;
            }
        }

        public int IndexOfModel(TModel model)
        {
            for (int i = 0; i < Count; i++)
                if (Equals(this[i].Model, model))
                    return i;
            return -1;
        }

        internal void InsertModel(int index, TModel model) => Insert(index, _factory(model));

        internal void LoadModels(IEnumerable<TModel> models) => Load(models.Select(_factory));
    }

    public class BoundSelectChangeEventArgs<TModel> : EventArgs
    {
        public BoundSelectChangeEventArgs(TModel model, bool isSelected)
        {
            Model = model;
            IsSelected = isSelected;
        }

        public TModel Model { get; }

        public bool IsSelected { get; }
    }

    public delegate void BoundSelectChangeEventHandler<TModel, TItem>(BoundItemCollection<TModel, TItem> sender, BoundSelectChangeEventArgs<TModel> args)
        where TItem : ItemList<TModel>;

    /// <summary>Selection over a bound list, without its type arguments.</summary>
    public interface IBoundItemCollectionSelect : IListCollectionSelect
    {
        int SelectedCount { get; }

        object ItemAt(int index);

        int FirstSelectedIndex();

        /// <summary>Indexes of the selected items, ascending, or descending when <paramref name="reverse"/>.</summary>
        IEnumerable<int> GetSelectedIndexes(bool reverse);

        T FirstSelectedItem<T>() where T : class;

        IEnumerable<T> GetSelectedItems<T>() where T : class;

        bool SelectionCanMoveUp();

        bool SelectionCanMoveDown();

        void SelectAllItems(bool selected);
    }

    /// <summary>A bound list of selectable view items that reports each change of selection.</summary>
    public class BoundItemCollectionSelect<TModel, TItem> : BoundItemCollection<TModel, TItem>, IBoundItemCollectionSelect
        where TItem : ItemSelect<TModel>
    {
        public BoundItemCollectionSelect(Func<TModel, TItem> factory) : base(factory) { }

        public event BoundSelectChangeEventHandler<TModel, TItem> SelectionChanged;

        public int SelectedCount => this.Count(item => item.IsSelected);

        public object ItemAt(int index) => (index >= 0 && index < Count) ? (object)this[index].Model : null;

        public int FirstSelectedIndex()
        {
            for (int i = 0; i < Count; i++)
                if (this[i].IsSelected)
                    return i;
            return -1;
        }

        public IEnumerable<int> GetSelectedIndexes(bool reverse)
        {
            var indexes = Enumerable.Range(0, Count).Where(i => this[i].IsSelected);
            return reverse ? indexes.Reverse() : indexes;
        }

        public T FirstSelectedItem<T>() where T : class
            => this.Where(item => item.IsSelected).Select(item => item.Model as T).FirstOrDefault(model => model != null);

        public IEnumerable<T> GetSelectedItems<T>() where T : class
            => this.Where(item => item.IsSelected).Select(item => item.Model as T).Where(model => model != null);

        /// <summary>True when something is selected and the first item is not.</summary>
        public bool SelectionCanMoveUp() => SelectedCount > 0 && !this[0].IsSelected;

        /// <summary>True when something is selected and the last item is not.</summary>
        public bool SelectionCanMoveDown() => SelectedCount > 0 && !this[Count - 1].IsSelected;

        public void SelectAllItems(bool selected)
        {
            foreach (var item in this.ToList())
                item.IsSelected = selected;
        }

        /// <summary>Selects the item of the model alone. A null model changes nothing.</summary>
        public void SetSelectedItem(TModel model)
        {
            if (model == null)
                return;
            foreach (var item in this.ToList())
                item.IsSelected = Equals(item.Model, model);
        }

        public void UpdateVirtualisedViewItems(IList addedItems, IList removedItems)
        {
            if (removedItems != null)
                foreach (var item in removedItems.OfType<ISelectableItem>())
                    item.IsSelected = false;
            if (addedItems != null)
                foreach (var item in addedItems.OfType<ISelectableItem>())
                    item.IsSelected = true;
        }

        public void UpdateViewItemsNotIn(IList items, bool selected)
        {
            var keep = new HashSet<object>(items?.Cast<object>() ?? Enumerable.Empty<object>());
            foreach (var item in this.ToList())
                if (!keep.Contains(item))
                    item.IsSelected = selected;
        }

        protected override void OnItemAdded(TItem item)
        {
            item.PropertyChanged += Item_PropertyChanged;
            base.OnItemAdded(item);
        }

        protected override void OnItemRemoving(TItem item)
        {
            item.PropertyChanged -= Item_PropertyChanged;
            base.OnItemRemoving(item);
        }

        protected override void OnListClearing()
        {
            foreach (var item in this)
                item.PropertyChanged -= Item_PropertyChanged;
            base.OnListClearing();
        }

        private void Item_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(ISelectableItem.IsSelected) && sender is TItem item)
                SelectionChanged?.Invoke(this, new BoundSelectChangeEventArgs<TModel>(item.Model, item.IsSelected));
        }
    }
}
