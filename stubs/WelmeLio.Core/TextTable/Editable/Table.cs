// Stand-in for the vendor framework WelmeLio.Core (not available): the editable text table, its
// rows (cells kept by column ID) with their order, sort and change events, the edit capture for
// undo, and the views over a table.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Collections.IDCollection;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.ReportStore;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    /// <summary>A row of text cells keyed by column ID, so a cell follows its column when columns move.</summary>
    public class Row : ITextRow
    {
        private readonly Table _table;
        private readonly Dictionary<uint, string> _cells = new Dictionary<uint, string>();

        internal Row(Table table, ulong id)
        {
            _table = table;
            ID = id;
        }

        public ulong ID { get; }

        /// <summary>The cell of the column at <paramref name="ordinal"/> in the owning table.</summary>
        public string this[int ordinal]
        {
            get => this[_table.Columns[ordinal]];
            set => this[_table.Columns[ordinal]] = value;
        }

        public string this[IColumnEx column]
        {
            get => _cells.TryGetValue(column.ID, out var value) ? value : null;
            set => SetCell(column.ID, value);
        }

        /// <summary>Number of cells that hold a value.</summary>
        public int CellCount
        {
            get
            {
                int count = 0;
                foreach (var value in _cells.Values)
                    if (value != null)
                        count++;
                return count;
            }
        }

        /// <summary>Sets a cell, recording the old value when the table is capturing edits.</summary>
        internal void SetCell(uint columnID, string value)
        {
            _cells.TryGetValue(columnID, out var oldValue);
            if (string.Equals(oldValue, value, StringComparison.Ordinal))
                return;
            _cells[columnID] = value;
            _table?.Record(new CellChange(this, columnID, oldValue));
        }

        /// <summary>Copies every cell of <paramref name="source"/> (same column IDs).</summary>
        internal void CopyFrom(Row source)
        {
            foreach (var cell in source._cells)
                SetCell(cell.Key, cell.Value);
        }
    }

    /// <summary>The ordered rows of a table, with their sort order and change events.</summary>
    public class RowCollection : IRowCollection, IEnumerable<Row>
    {
        private List<Row> _rows = new List<Row>();
        private readonly Table _owner;
        private RowSort _sort = RowSort.Empty;

        /// <summary>Rows of <paramref name="owner"/>; with no owner (a selection view) nothing is recorded and no rows can be made.</summary>
        internal RowCollection(Table owner)
        {
            _owner = owner;
        }

        public event RowChangeEventHandler RowChange;

        public event RowBlockChangeEventHandler RowBlockChange;

        public int Count => _rows.Count;

        public Row this[int index] => _rows[index];

        /// <summary>The sort keys; <see cref="ApplySort"/> orders the rows by them.</summary>
        public RowSort Sort
        {
            get => _sort;
            set => _sort = value ?? RowSort.Empty;
        }

        public void Add(Row row) => Insert(_rows.Count, row);

        public void Insert(int index, Row row)
        {
            InsertCore(index, row);
            RowChange?.Invoke(this, new RowChangeEventArgs(RowChangeType.Add));
        }

        public bool Remove(Row row)
        {
            int index = _rows.IndexOf(row);
            if (index < 0)
                return false;
            RemoveCore(index);
            RowChange?.Invoke(this, new RowChangeEventArgs(RowChangeType.Remove));
            return true;
        }

        public void RemoveAt(int index)
        {
            RemoveCore(index);
            RowChange?.Invoke(this, new RowChangeEventArgs(RowChangeType.DeleteAt));
        }

        public int IndexOf(Row row) => _rows.IndexOf(row);

        public Row FindID(ulong rowID) => _rows.Find(row => row.ID == rowID);

        public bool IsIndexInRange(int index) => index >= 0 && index < _rows.Count;

        public void Clear()
        {
            for (int index = _rows.Count - 1; index >= 0; index--)
                RemoveCore(index);
            RaiseBlockChange();
        }

        /// <summary>Inserts <paramref name="count"/> new empty rows at <paramref name="index"/> (cut to the end); gives the index of the first, or -1 when none is made.</summary>
        public int InsertNew(int index, int count)
        {
            if (_owner == null || count <= 0)
                return -1;
            index = Math.Max(0, Math.Min(index, _rows.Count));
            for (int offset = 0; offset < count; offset++)
                InsertCore(index + offset, _owner.CreateRow());
            RaiseBlockChange();
            return index;
        }

        /// <summary>Inserts at <paramref name="targetIndex"/> copies of <paramref name="count"/> rows from <paramref name="sourceIndex"/>; gives the index of the first copy, or -1 when there is nothing to copy.</summary>
        public int InsertCopy(int sourceIndex, int targetIndex, int count)
        {
            if (_owner == null || !IsIndexInRange(sourceIndex) || count <= 0)
                return -1;
            var sources = _rows.Skip(sourceIndex).Take(count).ToList();
            targetIndex = Math.Max(0, Math.Min(targetIndex, _rows.Count));
            for (int offset = 0; offset < sources.Count; offset++)
            {
                var copy = _owner.CreateRow();
                InsertCore(targetIndex + offset, copy);
                copy.CopyFrom(sources[offset]);
            }
            RaiseBlockChange();
            return targetIndex;
        }

        /// <summary>Removes the given rows (those not in the collection are passed over).</summary>
        public void RemoveBlock(IEnumerable<Row> rows)
        {
            var indexes = rows.Select(row => _rows.IndexOf(row)).Where(index => index >= 0).Distinct().OrderByDescending(index => index).ToList();
            foreach (int index in indexes)
                RemoveCore(index);
            if (indexes.Count > 0)
                RaiseBlockChange();
        }

        /// <summary>Moves the rows of <paramref name="block"/> by <paramref name="offset"/> places (cut to the collection); gives where they are now.</summary>
        public BlockRef MoveBlock(BlockRef block, int offset)
        {
            int start = Math.Max(0, block.Index);
            int count = Math.Max(0, Math.Min(block.Count, _rows.Count - start));
            var moving = new List<Row>();
            for (int index = start + count - 1; index >= start; index--)
            {
                moving.Insert(0, _rows[index]);
                RemoveCore(index);
            }
            int target = Math.Max(0, Math.Min(start + offset, _rows.Count));
            for (int index = 0; index < moving.Count; index++)
                InsertCore(target + index, moving[index]);
            RaiseBlockChange();
            return new BlockRef(target, moving.Count);
        }

        /// <summary>Orders the rows by <see cref="Sort"/> (rows equal by the keys keep their order); <paramref name="silent"/> holds back the change event.</summary>
        public void ApplySort(bool silent)
        {
            if (_sort.Keys.Count == 0)
                return;
            var sort = _sort;
            _rows = _rows.OrderBy(row => row, Comparer<Row>.Create(sort.Compare)).ToList();
            _owner?.MarkDirty();
            if (!silent)
                RaiseBlockChange();
        }

        /// <summary>The present order of the rows, to put back with <see cref="ApplyRowOrder"/>.</summary>
        public IDIndexStatic64<Row> GetRowOrder() => new IDIndexStatic64<Row>(_rows);

        /// <summary>Puts the rows back in a saved order with its sort; rows made since follow in their present order.</summary>
        public void ApplyRowOrder(IDIndexStatic64<Row> rowOrder, RowSort sort)
        {
            var present = new HashSet<Row>(_rows);
            var ordered = rowOrder.Where(present.Contains).ToList();
            var placed = new HashSet<Row>(ordered);
            ordered.AddRange(_rows.Where(row => !placed.Contains(row)));
            _rows = ordered;
            Sort = sort;
            _owner?.MarkDirty();
            RaiseBlockChange();
        }

        public IEnumerator<Row> GetEnumerator() => _rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _rows.GetEnumerator();

        internal void InsertCore(int index, Row row)
        {
            _rows.Insert(index, row);
            _owner?.Record(new RowInserted(this, index));
        }

        internal void RemoveCore(int index)
        {
            var row = _rows[index];
            _rows.RemoveAt(index);
            _owner?.Record(new RowRemoved(this, index, row));
        }

        private void RaiseBlockChange() => RowBlockChange?.Invoke(this, new RowBlockChangeEventArgs(RowBlockChangeType.AppendBlock));
    }

    /// <summary>An editable table of text rows.</summary>
    public class Table : IReportSource, IDisposable
    {
        private ulong _nextRowID;

        public Table()
        {
            Columns = new ColumnCollection { Owner = this };
            Rows = new RowCollection(this);
        }

        /// <summary>Starts with copies of <paramref name="columns"/> that keep their IDs, so rows can be filled through either set.</summary>
        public Table(IColumnCollection columns)
            : this()
        {
            Columns.AddCopy(columns);
        }

        public ColumnCollection Columns { get; }

        public RowCollection Rows { get; }

        IColumnCollection ICellSource.Columns => Columns;

        /// <summary>The edit record being filled, between <see cref="BeginCapture"/> and <see cref="EndCapture"/>.</summary>
        internal EditCapture ActiveCapture { get; set; }

        /// <summary>A new empty row of this table; it is not added to <see cref="Rows"/>.</summary>
        public Row CreateRow() => new Row(this, _nextRowID++);

        /// <summary>Removes every row and column.</summary>
        public void Clear()
        {
            Rows.Clear();
            Columns.Clear();
        }

        /// <summary>A view of all the table's columns and rows.</summary>
        public Views.View CreateSimpleView() => new Views.View(this);

        /// <summary>Starts recording edits (cells, rows, columns) for undo; a record already started is dropped.</summary>
        public void BeginCapture() => ActiveCapture = new EditCapture(this);

        /// <summary>Stops recording and gives the edits made since <see cref="BeginCapture"/> (none when it was not called).</summary>
        public IEditCapture EndCapture()
        {
            var capture = ActiveCapture ?? new EditCapture(this);
            ActiveCapture = null;
            return capture;
        }

        /// <summary>True when the table changed since it was made or last saved.</summary>
        internal bool IsDirty { get; private set; }

        /// <summary>Marks the table as saved: no changes since.</summary>
        public void ResetDirty() => IsDirty = false;

        public void Dispose()
        {
            ActiveCapture = null;
            Clear();
        }

        internal void Record(EditChange change)
        {
            IsDirty = true;
            ActiveCapture?.Add(change);
        }

        internal void MarkDirty() => IsDirty = true;
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.ReportStore
{
    /// <summary>Columns and rows of a table as a view shows them.</summary>
    public class ViewTable : IReportSource
    {
        internal ViewTable(Table source, ColumnCollection columns, RowCollection rows)
        {
            Source = source;
            Columns = columns;
            Rows = rows;
        }

        public Table Source { get; }

        public ColumnCollection Columns { get; }

        public RowCollection Rows { get; }

        IColumnCollection ICellSource.Columns => Columns;
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>
    /// What the editor shows of a table: every column and row of its source (a simple view), or the
    /// selected part of another view. Edits go to the source table and are recorded by its capture.
    /// </summary>
    public class View : ViewTable, IDisposable
    {
        public View(Table source)
            : this(source, source.Columns, source.Rows)
        {
        }

        internal View(Table source, ColumnCollection columns, RowCollection rows)
            : base(source, columns, rows)
        {
            ViewColumns = new ViewColumnCollection(this);
        }

        /// <summary>The columns as the grid shows them, with their widths.</summary>
        public ViewColumnCollection ViewColumns { get; }

        public string this[int row, int column] => Rows[row][Columns[column]];

        public bool ContainsCell(int row, int column) => Rows.IsIndexInRange(row) && Columns.IsIndexInRange(column);

        /// <summary>Writes <paramref name="value"/> into every cell of <paramref name="cells"/>.</summary>
        public void SetValue(CellIteratorSource cells, string value)
        {
            foreach (var cell in cells.Cells().ToList())
                Rows[cell.Row][Columns[cell.Column]] = value;
        }

        /// <summary>As <see cref="SetValue"/>; when <paramref name="transparent"/>, an empty value changes nothing.</summary>
        public void RangeSetValue(CellIteratorSource cells, string value, bool transparent)
        {
            if (transparent && string.IsNullOrEmpty(value))
                return;
            SetValue(cells, value);
        }

        /// <summary>Writes <paramref name="values"/> across each row of <paramref name="bounds"/>, one value a column; when <paramref name="transparent"/>, empty values are passed over.</summary>
        public void RangeSetValues(CellRect bounds, IList<string> values, bool transparent)
        {
            var rect = bounds.Clip(Rows.Count, Columns.Count);
            for (int row = rect.TopRow; row <= rect.BottomRow; row++)
            {
                for (int column = rect.LeftColumn; column <= rect.RightColumn && column - rect.LeftColumn < values.Count; column++)
                {
                    string value = values[column - rect.LeftColumn];
                    if (transparent && string.IsNullOrEmpty(value))
                        continue;
                    Rows[row][Columns[column]] = value;
                }
            }
        }

        /// <summary>Empties every cell of <paramref name="cells"/>.</summary>
        public void RangeBlank(CellIteratorSource cells) => SetValue(cells, null);

        /// <summary>Removes the rows <paramref name="cells"/> covers.</summary>
        public void RowsDelete(CellIteratorSource cells) => Rows.RemoveBlock(cells.RowIndexes().Select(index => Rows[index]).ToList());

        /// <summary>Removes the columns <paramref name="cells"/> covers from the source table.</summary>
        public void ColumnsDelete(CellIteratorSource cells) => ColumnsDelete(cells.Columns().ToList());

        public void ColumnsDelete(IEnumerable<Column> columns)
        {
            foreach (var column in columns.ToList())
                Source.Columns.Remove(Source.Columns.FindID(column.ID));
        }

        /// <summary>Inserts the rows of <paramref name="block"/> at <paramref name="index"/>, block columns to view columns by position.</summary>
        public void RowsInsert(int index, CellBlock block)
        {
            index = Math.Max(0, Math.Min(index, Rows.Count));
            if (Rows.InsertNew(index, block.Rows.Count) < 0)
                return;
            for (int row = 0; row < block.Rows.Count; row++)
                for (int column = 0; column < Math.Min(block.Columns.Count, Columns.Count); column++)
                    Rows[index + row][Columns[column]] = block.Rows[row][block.Columns[column]];
        }

        /// <summary>
        /// Places <paramref name="block"/> with its first cell at <paramref name="cell"/>: over the
        /// rows there (<paramref name="overwrite"/>) or in new rows inserted there. Rows and columns
        /// are added where the block runs past the table; when <paramref name="transparent"/>, empty
        /// block cells leave the cell below as it was.
        /// </summary>
        public void RangeInsert(Cell cell, CellBlock block, bool overwrite, bool transparent)
        {
            int top = Math.Max(0, Math.Min(cell.Row, Rows.Count));
            int left = Math.Max(0, cell.Column);
            if (!overwrite)
                Rows.InsertNew(top, block.Rows.Count);
            else if (top + block.Rows.Count > Rows.Count)
                Rows.InsertNew(Rows.Count, top + block.Rows.Count - Rows.Count);
            while (Columns.Count < left + block.Columns.Count && ReferenceEquals(Columns, Source.Columns))
                Source.Columns.Add(block.Columns[Columns.Count - left].Name);
            for (int row = 0; row < block.Rows.Count && top + row < Rows.Count; row++)
            {
                for (int column = 0; column < block.Columns.Count && left + column < Columns.Count; column++)
                {
                    string value = block.Rows[row][block.Columns[column]];
                    if (transparent && string.IsNullOrEmpty(value))
                        continue;
                    Rows[top + row][Columns[left + column]] = value;
                }
            }
        }

        /// <summary>The view holds nothing that needs releasing; its rows and columns belong to the table.</summary>
        public void Dispose()
        {
        }
    }

    /// <summary>The view's columns in grid order, with the widths the grid reports for them.</summary>
    public class ViewColumnCollection
    {
        private readonly View _view;
        private readonly Dictionary<uint, int> _widths = new Dictionary<uint, int>();

        internal ViewColumnCollection(View view)
        {
            _view = view;
        }

        /// <summary>The grid side of the column widths.</summary>
        public IColumnWidthContainer ColumnWidths { get; set; }

        public int IndexOf(Column column) => _view.Columns.IndexOf(column);

        /// <summary>Keeps <paramref name="width"/> for the column at <paramref name="index"/>; false when there is none.</summary>
        public bool UpdateColumnWidth(int index, int width)
        {
            if (!_view.Columns.IsIndexInRange(index))
                return false;
            _widths[_view.Columns[index].ID] = width;
            return true;
        }
    }
}
