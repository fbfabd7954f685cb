// Stand-in for the vendor framework WelmeLio.Core (not available): one record read from a
// structured document (JSON, XML) as named columns and one or more rows of cells.
using System.Collections.Generic;
using System.IO;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Interface;

namespace WelmeLio.Core.TextTable.Implementation.TableRecord
{
    /// <summary>The cells of one row, kept by column ID.</summary>
    public class RecordRow
    {
        private readonly Dictionary<uint, string> _cells = new Dictionary<uint, string>();

        public string this[IColumnEx column] => _cells.TryGetValue(column.ID, out var value) ? value : null;

        public string this[DataColumn column] => this[(IColumnEx)column];

        internal void Set(uint columnID, string value) => _cells[columnID] = value;

        internal RecordRow Copy()
        {
            var copy = new RecordRow();
            foreach (var cell in _cells)
                copy._cells[cell.Key] = cell.Value;
            return copy;
        }
    }

    /// <summary>
    /// A record's rows. Columns are named by their path in the record (for example "address.city");
    /// a column keeps its ID for every record of one reader, so rows of later records can be read
    /// through the columns copied from the first.
    /// </summary>
    public class RecordTable
    {
        private readonly RecordSchema _schema;

        internal RecordTable(RecordSchema schema)
        {
            _schema = schema;
            Rows = new List<RecordRow>();
        }

        public List<RecordRow> Rows { get; }

        /// <summary>Copies (same IDs) of the columns known to the reader so far.</summary>
        public DataColumnCollection<DataColumn> CopyColumns()
        {
            var columns = new DataColumnCollection<DataColumn>(RecordSchema.Factory);
            foreach (var column in _schema.Columns)
                columns.AddShadowCopy(column);
            return columns;
        }
    }

    /// <summary>The columns a reader has met, by name, in the order first met.</summary>
    internal class RecordSchema
    {
        public static readonly ITextEntityFactory Factory = new ColumnFactory();

        public RecordSchema()
        {
            Columns = new DataColumnCollection<DataColumn>(Factory);
        }

        public DataColumnCollection<DataColumn> Columns { get; }

        public uint ColumnID(string name)
        {
            int index = Columns.IndexOf(name);
            return (index >= 0 ? Columns[index] : Columns.Add(name)).ID;
        }

        /// <summary>Makes plain columns; record tables make no rows through it.</summary>
        private sealed class ColumnFactory : ITextEntityFactory
        {
            public IDataColumn CreateColumn(IDataColumnCollection columnsOwner) => new DataColumn(columnsOwner);
            public IDataColumn CreateColumn(IDataColumnCollection columnsOwner, IColumnEx column) => new DataColumn(columnsOwner, column, false);
            public IDataColumn CreateColumn(IDataColumnCollection columnsOwner, BinaryReader binaryReader) => new DataColumn(columnsOwner, binaryReader);
            public ITextRow CreateRow(ITextStore textStore) => throw new System.NotSupportedException();
            public ITextRow CreateRow(ITextStore textStore, ITextRow rowCopy) => throw new System.NotSupportedException();
            public ITextRow CreateRow(ITextStore textStore, BinaryReader binaryReader) => throw new System.NotSupportedException();
        }
    }
}
