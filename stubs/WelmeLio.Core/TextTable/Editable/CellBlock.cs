// Stand-in for the vendor framework WelmeLio.Core (not available): a cell position and a block of
// cells copied out of a table (the clipboard form of a selection).
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    public class Cell : ICell
    {
        public Cell(int row, int column)
        {
            Row = row;
            Column = column;
        }

        public static Cell Empty { get; } = new Cell(-1, -1);

        public int Row { get; }

        public int Column { get; }

        public bool IsEmpty => Row < 0 || Column < 0;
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

        public bool IsSingle => CellCount == 1;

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

        public void UpdateShapeFromCells() => CellCount = Rows.Count * Columns.Count;

        /// <summary>The text at block row and column, null when out of range.</summary>
        public string GetValue(int row, int column)
            => Rows.IsIndexInRange(row) && Columns.IsIndexInRange(column) ? Rows[row][Columns[column]] : null;
    }
}
