// Stand-in for the vendor framework WelmeLio.Core (not available): cell rectangles, the selection a
// table editor keeps (all, whole rows, whole columns or a block of cells), and the walk over the
// cells of a rectangle of a view.
using System;
using System.Collections.Generic;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation
{
    /// <summary>What a selection (or a block copied from one) covers.</summary>
    public enum CellShape
    {
        Empty,
        Single,
        Block,
        Rows,
        Columns,
        All
    }

    /// <summary>A rectangle of cells by inclusive row and column indexes; empty when it has no rows or columns.</summary>
    public class CellRect
    {
        public CellRect(int topRow, int bottomRow, int leftColumn, int rightColumn)
        {
            TopRow = topRow;
            BottomRow = bottomRow;
            LeftColumn = leftColumn;
            RightColumn = rightColumn;
        }

        /// <summary>The rectangle a block of cells covers when placed with its first cell at <paramref name="cell"/>.</summary>
        public CellRect(Cell cell, CellBlock block)
            : this(cell.Row, cell.Row + block.Rows.Count - 1, cell.Column, cell.Column + block.Columns.Count - 1)
        {
        }

        public static CellRect Empty { get; } = new CellRect(0, -1, 0, -1);

        public int TopRow { get; }

        public int BottomRow { get; }

        public int LeftColumn { get; }

        public int RightColumn { get; }

        public int Width => Math.Max(0, RightColumn - LeftColumn + 1);

        public int Height => Math.Max(0, BottomRow - TopRow + 1);

        public bool Contains(int column, int row)
            => column >= LeftColumn && column <= RightColumn && row >= TopRow && row <= BottomRow;

        /// <summary>This rectangle cut to <paramref name="rows"/> rows and <paramref name="columns"/> columns.</summary>
        internal CellRect Clip(int rows, int columns)
        {
            var clipped = new CellRect(Math.Max(0, TopRow), Math.Min(rows - 1, BottomRow), Math.Max(0, LeftColumn), Math.Min(columns - 1, RightColumn));
            return clipped.Width == 0 || clipped.Height == 0 ? Empty : clipped;
        }
    }

    /// <summary>
    /// The cells selected in a table editor. The range constructors say what is meant (all, whole rows,
    /// whole columns, a block); <see cref="CheckSelection"/> fits it to a view, which sets
    /// <see cref="Bounds"/> and <see cref="CellCount"/>.
    /// </summary>
    public class CellSelection
    {
        private readonly CellShape _kind;
        private readonly int _start;
        private readonly int _count;

        /// <summary>An empty selection.</summary>
        public CellSelection()
            : this(CellShape.Empty, 0, 0, CellRect.Empty)
        {
        }

        private CellSelection(CellShape kind, int start, int count, CellRect bounds)
        {
            _kind = kind;
            _start = start;
            _count = count;
            Bounds = bounds;
        }

        public CellRect Bounds { get; }

        public int CellCount => Bounds.Width * Bounds.Height;

        /// <summary>The shape of the selection (a block of one cell is <see cref="CellShape.Single"/>).</summary>
        public CellShape Shape
        {
            get
            {
                if (_kind == CellShape.Block && CellCount == 1)
                    return CellShape.Single;
                return _kind;
            }
        }

        /// <summary>Every cell (<paramref name="select"/> true) or none.</summary>
        public static CellSelection AllRange(bool select)
            => select ? new CellSelection(CellShape.All, 0, 0, CellRect.Empty) : new CellSelection();

        public static CellSelection ColumnRange(int column, int count)
            => new CellSelection(CellShape.Columns, column, count, new CellRect(0, -1, column, column + count - 1));

        public static CellSelection RowRange(int row, int count)
            => new CellSelection(CellShape.Rows, row, count, new CellRect(row, row + count - 1, 0, -1));

        public static CellSelection CellRange(CellRect cellRect)
            => new CellSelection(CellShape.Block, 0, 0, cellRect ?? CellRect.Empty);

        public bool IsEmpty() => _kind == CellShape.Empty || CellCount == 0;

        public bool IsRows() => _kind == CellShape.Rows;

        public bool IsColumns() => _kind == CellShape.Columns;

        public bool IsAll() => _kind == CellShape.All;

        /// <summary>
        /// The selection fitted to <paramref name="view"/>: whole rows and columns take the view's
        /// extent, ranges are cut to it, and a selection left with no cells becomes empty. No view
        /// gives an empty selection.
        /// </summary>
        public CellSelection CheckSelection(View view)
        {
            if (view == null || _kind == CellShape.Empty)
                return new CellSelection();
            int rows = view.Rows.Count;
            int columns = view.Columns.Count;
            CellRect wanted;
            switch (_kind)
            {
                case CellShape.All:
                    wanted = new CellRect(0, rows - 1, 0, columns - 1);
                    break;
                case CellShape.Rows:
                    wanted = new CellRect(_start, _start + _count - 1, 0, columns - 1);
                    break;
                case CellShape.Columns:
                    wanted = new CellRect(0, rows - 1, _start, _start + _count - 1);
                    break;
                default:
                    wanted = Bounds;
                    break;
            }
            var bounds = wanted.Clip(rows, columns);
            if (bounds.Width == 0 || bounds.Height == 0)
                return new CellSelection();
            return new CellSelection(_kind, _start, _count, bounds);
        }

        /// <summary>Says what is selected, with one-based row and column numbers.</summary>
        public string MakeDescription()
        {
            if (IsEmpty())
                return "No selection";
            var rect = Bounds;
            switch (_kind)
            {
                case CellShape.All:
                    return string.Format(CultureInfo.CurrentCulture, "All {0} rows, {1} columns", rect.Height, rect.Width);
                case CellShape.Rows:
                    return rect.Height == 1
                        ? string.Format(CultureInfo.CurrentCulture, "Row {0}", rect.TopRow + 1)
                        : string.Format(CultureInfo.CurrentCulture, "Rows {0} to {1}", rect.TopRow + 1, rect.BottomRow + 1);
                case CellShape.Columns:
                    return rect.Width == 1
                        ? string.Format(CultureInfo.CurrentCulture, "Column {0}", rect.LeftColumn + 1)
                        : string.Format(CultureInfo.CurrentCulture, "Columns {0} to {1}", rect.LeftColumn + 1, rect.RightColumn + 1);
                default:
                    return CellCount == 1
                        ? string.Format(CultureInfo.CurrentCulture, "R{0}C{1}", rect.TopRow + 1, rect.LeftColumn + 1)
                        : string.Format(CultureInfo.CurrentCulture, "R{0}C{1}:R{2}C{3}", rect.TopRow + 1, rect.LeftColumn + 1, rect.BottomRow + 1, rect.RightColumn + 1);
            }
        }

        /// <summary>A view of only the selected rows and columns of <paramref name="view"/> (the same rows, read through copies of the columns).</summary>
        public View CreateSelectionView(View view)
        {
            var bounds = CheckSelection(view).Bounds;
            var columns = new ColumnCollection();
            var rows = new RowCollection(null);
            for (int column = bounds.LeftColumn; column <= bounds.RightColumn; column++)
                columns.AddCopy(view.Columns[column]);
            for (int row = bounds.TopRow; row <= bounds.BottomRow; row++)
                rows.Add(view.Rows[row]);
            return new View(view.Source, columns, rows);
        }
    }

    /// <summary>
    /// Walks the cells of a rectangle of a view row by row; while walking, <see cref="Column"/> is the
    /// column of the cell last given.
    /// </summary>
    public class CellIteratorSource : ICellIteratorSource, ICellIterator
    {
        private readonly View _view;
        private readonly CellRect _bounds;

        /// <summary>Every cell of the view.</summary>
        public CellIteratorSource(View view)
            : this(view, new CellRect(0, view.Rows.Count - 1, 0, view.Columns.Count - 1))
        {
        }

        public CellIteratorSource(View view, CellRect bounds)
        {
            _view = view;
            _bounds = (bounds ?? CellRect.Empty).Clip(view.Rows.Count, view.Columns.Count);
        }

        public Column Column { get; private set; }

        public IEnumerable<ICell> Cells()
        {
            for (int row = _bounds.TopRow; row <= _bounds.BottomRow; row++)
            {
                for (int column = _bounds.LeftColumn; column <= _bounds.RightColumn; column++)
                {
                    Column = _view.Columns[column];
                    yield return new Cell(column, row);
                }
            }
        }

        /// <summary>The columns of the rectangle, left to right.</summary>
        public IEnumerable<Column> Columns()
        {
            for (int column = _bounds.LeftColumn; column <= _bounds.RightColumn; column++)
                yield return _view.Columns[column];
        }

        /// <summary>The row indexes of the rectangle, top to bottom.</summary>
        internal IEnumerable<int> RowIndexes()
        {
            for (int row = _bounds.TopRow; row <= _bounds.BottomRow; row++)
                yield return row;
        }
    }
}
