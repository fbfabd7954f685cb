// Stand-in for the vendor framework WelmeLio.Core (not available): the editable text table, its
// rows (cells kept by column ID) and a view over a table.
using System.Collections;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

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
            set => _cells[column.ID] = value;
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
    }

    /// <summary>The ordered rows of a table.</summary>
    public class RowCollection : IEnumerable<Row>
    {
        private readonly List<Row> _rows = new List<Row>();

        public int Count => _rows.Count;

        public Row this[int index] => _rows[index];

        public void Add(Row row) => _rows.Add(row);

        public void Insert(int index, Row row) => _rows.Insert(index, row);

        public bool Remove(Row row) => _rows.Remove(row);

        public void RemoveAt(int index) => _rows.RemoveAt(index);

        public int IndexOf(Row row) => _rows.IndexOf(row);

        public Row FindID(ulong rowID) => _rows.Find(row => row.ID == rowID);

        public bool IsIndexInRange(int index) => index >= 0 && index < _rows.Count;

        public void Clear() => _rows.Clear();

        public IEnumerator<Row> GetEnumerator() => _rows.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _rows.GetEnumerator();
    }

    /// <summary>An editable table of text rows.</summary>
    public class Table : IReportSource
    {
        private ulong _nextRowID;

        public Table()
        {
            Columns = new ColumnCollection();
            Rows = new RowCollection();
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
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views
{
    /// <summary>What the editor shows of a table; here every column and row of its source.</summary>
    public class View : IReportSource
    {
        public View(Table source)
        {
            Source = source;
        }

        public Table Source { get; }

        public IColumnCollection Columns => Source.Columns;

        public RowCollection Rows => Source.Rows;
    }
}
