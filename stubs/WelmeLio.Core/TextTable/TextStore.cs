// Stand-in for the vendor framework WelmeLio.Core (not available): rows of text cells keyed by
// column ID, and the store that holds them over a column collection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Interface;

namespace WelmeLio.Core.TextTable.Storage.TextStore.Storage
{
    /// <summary>A row whose cells are keyed by column ID, so they follow their column when columns move.</summary>
    public class TextRow<TColumn> : ITextRow where TColumn : IDataColumn
    {
        private readonly ITextStore _store;
        private readonly Dictionary<uint, string> _cells = new Dictionary<uint, string>();

        public TextRow(ITextStore textStore)
        {
            _store = textStore;
            ID = textStore?.NextRowID() ?? 0;
        }

        /// <summary>Copies the cells of <paramref name="row"/>; with <paramref name="newID"/> false the copy keeps its ID.</summary>
        public TextRow(ITextStore textStore, ITextRow row, bool newID)
            : this(textStore)
        {
            if (row == null)
                return;
            if (!newID)
                ID = row.ID;
            CopyFrom(row);
        }

        /// <summary>Reads a row written by <see cref="Write"/>.</summary>
        public TextRow(ITextStore textStore, BinaryReader reader)
        {
            _store = textStore;
            ID = reader.ReadUInt64();
            int count = reader.ReadInt32();
            for (int index = 0; index < count; index++)
                _cells[reader.ReadUInt32()] = reader.ReadString();
        }

        public ulong ID { get; internal set; }

        public string this[int ordinal]
        {
            get => GetCell(_store.ColumnSet[ordinal].ID);
            set => _cells[_store.ColumnSet[ordinal].ID] = value;
        }

        public string this[IColumnEx column]
        {
            get => GetCell(column.ID);
            set => _cells[column.ID] = value;
        }

        public string this[TColumn column]
        {
            get => GetCell(column.ID);
            set => _cells[column.ID] = value;
        }

        /// <summary>Copies every cell of <paramref name="row"/>.</summary>
        public void CopyFrom(ITextRow row)
        {
            if (row is TextRow<TColumn> textRow)
            {
                foreach (var cell in textRow._cells)
                    _cells[cell.Key] = cell.Value;
                return;
            }
            foreach (var column in _store.ColumnSet)
                _cells[column.ID] = row[column];
        }

        /// <summary>Copies every cell except those of the given column IDs.</summary>
        public void CopyFrom(ITextRow row, HashSet<uint> excludedColumnIDs)
        {
            foreach (var column in _store.ColumnSet)
                if (!excludedColumnIDs.Contains(column.ID))
                    _cells[column.ID] = row[column];
        }

        /// <summary>Fills <paramref name="values"/> with the cells in column order.</summary>
        public void GetValues(List<string> values)
        {
            values.Clear();
            foreach (var column in _store.ColumnSet)
                values.Add(GetCell(column.ID));
        }

        public void Write(BinaryWriter writer)
        {
            writer.Write(ID);
            writer.Write(_cells.Count);
            foreach (var cell in _cells)
            {
                writer.Write(cell.Key);
                writer.Write(cell.Value ?? string.Empty);
            }
        }

        private string GetCell(uint columnID) => _cells.TryGetValue(columnID, out var value) ? value : null;
    }

    /// <summary>The ordered rows of a store.</summary>
    public class TextRowCollection<TRow> : IEnumerable<TRow> where TRow : class, ITextRow
    {
        private readonly List<TRow> _rows = new List<TRow>();

        public int Count => _rows.Count;

        public TRow this[int index] => _rows[index];

        public void Add(TRow row) => _rows.Add(row);

        public void Insert(int index, TRow row) => _rows.Insert(index, row);

        public bool Remove(TRow row) => _rows.Remove(row);

        public void RemoveAt(int index) => _rows.RemoveAt(index);

        public int GetIndex(TRow row) => _rows.IndexOf(row);

        public TRow FindID(ulong rowID) => _rows.Find(row => row.ID == rowID);

        public void Clear() => _rows.Clear();

        public List<TRow>.Enumerator GetEnumerator() => _rows.GetEnumerator();

        IEnumerator<TRow> IEnumerable<TRow>.GetEnumerator() => _rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _rows.GetEnumerator();
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStore.Interface
{
    using WelmeLio.Core.TextTable.Storage.TextStore.Storage;

    /// <summary>A table of rows over one column collection; its factory makes the columns and rows.</summary>
    public class TextStore<TColumn, TRow> : ITextStore
        where TColumn : DataColumn
        where TRow : class, ITextRow
    {
        private readonly ITextEntityFactory _factory;
        private ulong _lastRowID;

        public TextStore(ITextEntityFactory factory)
        {
            _factory = factory;
            Columns = new DataColumnCollection<TColumn>(factory);
            Rows = new TextRowCollection<TRow>();
        }

        /// <summary>Starts with <paramref name="columnCount"/> columns named by their position.</summary>
        public TextStore(int columnCount, ITextEntityFactory factory)
            : this(factory)
        {
            for (int index = 0; index < columnCount; index++)
                Columns.Add("Column" + (index + 1));
        }

        /// <summary>Starts with shadow copies of <paramref name="columns"/>.</summary>
        public TextStore(DataColumnCollection<TColumn> columns, ITextEntityFactory factory)
            : this(factory)
        {
            if (columns != null)
                Columns.AddShadowCopy(columns);
        }

        public DataColumnCollection<TColumn> Columns { get; }

        public TextRowCollection<TRow> Rows { get; }

        IDataColumnCollection ITextStore.ColumnSet => Columns;

        ulong ITextStore.NextRowID() => ++_lastRowID;

        protected ITextEntityFactory Factory => _factory;

        public string this[int rowIndex, IDataColumn column]
        {
            get => Rows[rowIndex][column];
            set => Rows[rowIndex][column] = value;
        }

        /// <summary>A new empty row; it is not added to <see cref="Rows"/>.</summary>
        public TRow CreateRow() => (TRow)_factory.CreateRow(this);

        /// <summary>A copy of <paramref name="rowCopy"/> (an empty row for null); with <paramref name="newID"/> it gets a new ID.</summary>
        public TRow CreateRow(TRow rowCopy, bool newID)
        {
            if (rowCopy == null)
                return CreateRow();
            var row = (TRow)_factory.CreateRow(this, rowCopy);
            if (newID && row is TextRow<TColumn> textRow)
                textRow.ID = ++_lastRowID;
            return row;
        }

        /// <summary>Removes every row; the columns stay.</summary>
        public void Empty() => Rows.Clear();

        protected void ReadRows(BinaryReader reader)
        {
            int count = reader.ReadInt32();
            for (int index = 0; index < count; index++)
            {
                var row = (TRow)_factory.CreateRow(this, reader);
                if (row.ID > _lastRowID)
                    _lastRowID = row.ID;
                Rows.Add(row);
            }
        }
    }

    /// <summary>A store whose columns are given up front; its rows can be read back from binary.</summary>
    public class TextStoreHeadless<TColumn, TRow> : TextStore<TColumn, TRow>
        where TColumn : DataColumn
        where TRow : class, ITextRow
    {
        public TextStoreHeadless(DataColumnCollection<TColumn> columns, ITextEntityFactory factory)
            : base(columns, factory)
        {
        }

        public TextStoreHeadless(BinaryReader reader, DataColumnCollection<TColumn> columns, ITextEntityFactory factory)
            : base(columns, factory)
        {
            ReadRows(reader);
        }
    }
}
