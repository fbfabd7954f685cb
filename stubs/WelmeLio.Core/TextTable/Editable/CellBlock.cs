// Stand-in for the vendor framework WelmeLio.Core (not available): a cell position and a block of
// cells copied out of a table (the clipboard form of a selection), kept in a file for the clipboard.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>A cell by column and row index; row -1 is a column's header, column -1 a row's header.</summary>
    public class Cell : ICell
    {
        public Cell(int column, int row)
        {
            Column = column;
            Row = row;
        }

        public static Cell Empty { get; } = new Cell(-1, -1);

        public int Row { get; }

        public int Column { get; }

        public bool IsEmpty => Row < 0 || Column < 0;

        public bool IsColumnHead => Row == -1 && Column >= 0;

        /// <summary>The header cell of a column.</summary>
        public static Cell ColumnCell(int column) => new Cell(column, -1);

        /// <summary>The header cell of a row.</summary>
        public static Cell RowCell(int row) => new Cell(-1, row);
    }

    /// <summary>A rectangular block of cells with its own columns and rows.</summary>
    public class CellBlock : Table
    {
        private readonly Dictionary<int, Row> _rowsBySource = new Dictionary<int, Row>();
        private int _loadDepth;

        public CellBlock()
        {
        }

        public CellBlock(ColumnCollection columns)
            : base(columns)
        {
        }

        public bool IsLoading => _loadDepth > 0;

        /// <summary>Cells in the block (rows by columns), as counted by <see cref="UpdateShapeFromCells"/>.</summary>
        public int CellCount { get; private set; }

        /// <summary>The shape of what the block was copied from.</summary>
        public CellShape Shape { get; private set; }

        /// <summary>The text at block row and column.</summary>
        public string this[int row, int column] => GetValue(row, column);

        public bool IsSingle() => CellCount == 1;

        /// <summary>A block of cells (not whole rows).</summary>
        public bool IsBlock() => Shape == CellShape.Single || Shape == CellShape.Block || Shape == CellShape.Columns;

        /// <summary>Whole rows (copied from a row or all-cells selection).</summary>
        public bool IsRows() => Shape == CellShape.Rows || Shape == CellShape.All;

        /// <summary>Takes the shape of the selection the block was copied from.</summary>
        public void UpdateShape(CellShape shape) => Shape = shape;

        public void BeginLoad()
        {
            if (_loadDepth++ == 0)
                _rowsBySource.Clear();
        }

        public void EndLoad()
        {
            if (_loadDepth > 0 && --_loadDepth == 0)
                UpdateShapeFromCells();
        }

        /// <summary>Copies the cell at <paramref name="sourceRow"/> and <paramref name="column"/> of <paramref name="source"/> into the block, adding its row and column when new.</summary>
        public void AddCell(ICellSource source, int sourceRow, Column column)
        {
            var blockColumn = Columns.FindID(column.ID) ?? Columns.AddCopy(column);
            if (!_rowsBySource.TryGetValue(sourceRow, out var row))
            {
                row = CreateRow();
                Rows.Add(row);
                _rowsBySource[sourceRow] = row;
            }
            row[blockColumn] = source.Rows[sourceRow][column];
        }

        /// <summary>Counts the cells and takes the shape they make (one cell, or a block).</summary>
        public void UpdateShapeFromCells()
        {
            CellCount = Rows.Count * Columns.Count;
            Shape = CellCount == 0 ? CellShape.Empty : (CellCount == 1 ? CellShape.Single : CellShape.Block);
        }

        /// <summary>The text at block row and column, null when out of range.</summary>
        public string GetValue(int row, int column)
            => Rows.IsIndexInRange(row) && Columns.IsIndexInRange(column) ? Rows[row][Columns[column]] : null;

        /// <summary>The cells of a block row in column order.</summary>
        public string[] GetRowData(int row) => Columns.Select(column => Rows[row][column]).ToArray();

        /// <summary>Writes the block (shape, columns, rows) to a binary file.</summary>
        public static void ToFile(string path, CellBlock block)
        {
            using (var writer = new BinaryWriter(File.Create(path), Encoding.UTF8))
            {
                writer.Write((int)block.Shape);
                writer.Write(block.Columns.Count);
                foreach (var column in block.Columns)
                {
                    writer.Write(column.ID);
                    writer.Write(column.Name ?? string.Empty);
                    writer.Write((int)column.ColumnType);
                    writer.Write((int)column.DataType);
                }
                writer.Write(block.Rows.Count);
                foreach (var row in block.Rows)
                {
                    foreach (var column in block.Columns)
                    {
                        string value = row[column];
                        writer.Write(value != null);
                        if (value != null)
                            writer.Write(value);
                    }
                }
            }
        }

        /// <summary>Reads a block written by <see cref="ToFile"/>; with <paramref name="newIDs"/> its columns are numbered afresh.</summary>
        public static CellBlock FromFile(string path, bool newIDs)
        {
            using (var reader = new BinaryReader(File.OpenRead(path), Encoding.UTF8))
            {
                var block = new CellBlock();
                var shape = (CellShape)reader.ReadInt32();
                int columnCount = reader.ReadInt32();
                for (int index = 0; index < columnCount; index++)
                {
                    uint id = reader.ReadUInt32();
                    string name = reader.ReadString();
                    var column = newIDs ? block.Columns.Add(name) : block.Columns.InsertCopy(index, new Column(null, id, name));
                    column.ColumnType = (TextType)reader.ReadInt32();
                    column.DataType = (StorageType)reader.ReadInt32();
                }
                int rowCount = reader.ReadInt32();
                for (int index = 0; index < rowCount; index++)
                {
                    var row = block.CreateRow();
                    foreach (var column in block.Columns)
                        if (reader.ReadBoolean())
                            row[column] = reader.ReadString();
                    block.Rows.Add(row);
                }
                block.UpdateShapeFromCells();
                block.UpdateShape(shape);
                return block;
            }
        }
    }
}
