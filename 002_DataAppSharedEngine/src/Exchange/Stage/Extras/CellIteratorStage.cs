using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Collections.Generic;
using System.Linq;
using System;

namespace DataApp.Shared.Engine.Exchange.Stage.Extras
{
    /// <summary>
    /// A cell selector limited to a subset
    /// </summary>
    public class CellIteratorStage
    {
        /// <summary>
        /// Positions are a column index into _listColumns, not a column of the source table,
        /// together with an absolute row number in _cellSource.
        /// </summary>
        readonly private StageTable _cellSource;                // source of cells
        readonly private List<IDataColumn> _listColumns;        // List of columns
        readonly private int _topRow;                           // Starting/Top row
        readonly private int _bottomRow;                        // Ending/Bottom row
        bool _bWrap = false;                                    // do you allow wrapping over edges?

        Cell _cellCurrent = Cell.Empty;

        public CellIteratorStage(StageTable cellSource, IEnumerable<IDataColumn> enumColumns, int startRow, int endRow)
        {
            _cellSource = cellSource;
            _listColumns = enumColumns.ToList();
            _topRow = Math.Max(0, startRow);
            // The row range is clamped to the table. If endRow is below startRow, or the table is
            // empty, the range is empty and IsValid is false from MoveFirst onward.
            _bottomRow = Math.Min(endRow, cellSource.Rows.Count - 1);
        }

        public bool IncludeColumns { get { return false; } }
        public bool IncludeCells => true;
        public bool Wrap { get { return _bWrap; } set { _bWrap = value; } }

        public Cell Position
        {
            get { return _cellCurrent; }
            // Assigning a position clamps it to the range, for example row 50 with rows 10 to 20
            // becomes row 20. On an empty column list the column becomes -1.
            set { _cellCurrent = WithIn(value); }
        }


        /// <summary>
        /// Special properties for SOURCE-Column-Restricted iterator
        /// </summary>
        public StageTable Source
        {
            get { return _cellSource; }
        }

        /// <summary>
        /// Current Column
        /// </summary>
        public IDataColumn Column
        {
            // Reading this throws when the position is Empty or out of range, and Value depends on
            // it.
            get { return _listColumns[Position.Column]; }
        }

        /// <summary>
        /// Current Value (repeatedly pulls back value each time called)
        /// </summary>
        public string Value
        {
            get { return _cellSource[Position.Row, Column]; }
            set { _cellSource[Position.Row, Column] = value; }
        }

        /// <summary>
        /// Iterate all values in the 
        /// </summary>
        /// <returns></returns>
        public IEnumerable<string> CellValues()
        {
            // Any earlier position is lost, because the shared cursor is reset here. Running two
            // enumerations at the same time moves one cursor.
            MoveFirst();
            while (IsValid())
            {
                yield return Value;
                MoveNext();
                if (_bWrap && _cellCurrent.Column == 0 && _cellCurrent.Row == _topRow) break;
            }
        }

        public IEnumerable<IDataColumn> Columns()
        {
            for(int nColumn = 0; nColumn < _listColumns.Count; ++nColumn)
            {
                yield return _listColumns[nColumn];
            }
        }



        /// <summary>
        /// Iterator for rows (restricted to current col selection)
        /// </summary>
        /// <returns></returns>
        public IEnumerable<StageRow> Rows()
        {
            // Loop through every spanned row
            for (int nRow = _topRow; nRow <= _bottomRow; ++nRow)
            {
                yield return _cellSource.Rows[nRow];
            }
        }

        /// <summary>
        /// Cell Iterator over restricted 
        /// </summary>
        /// <returns></returns>
        public IEnumerable<ICell> Cells()
        {
            // The same rewind and shared cursor apply here. With Wrap set the loop stops once
            // MoveNext returns to the first cell, because MoveNext never reaches Empty.
            MoveFirst();
            while (IsValid())
            {
                yield return _cellCurrent;
                MoveNext();
                if (_bWrap && _cellCurrent.Column == 0 && _cellCurrent.Row == _topRow) break;
            }
        }


        /// <summary>
        /// Check if the cell position is VALID
        /// </summary>
        /// <returns></returns>
        public bool IsValid()
        {
            return Contains(_cellCurrent);
        }

        /// <summary>
        /// Go to the first cell
        /// </summary>
        public void MoveFirst()
        {
            _cellCurrent = new Cell(0, _topRow);
        }

        /// <summary>
        /// Position to the Next cell
        /// </summary>
        public void MoveNext()
        {
            // Once the cursor is Empty it stays Empty until MoveFirst, MoveLast or Position resets
            // it.
            if (_cellCurrent.IsEmpty) return;

            // Go to next
            int nColumn = _cellCurrent.Column;
            int nRow = _cellCurrent.Row;

            // Fastforward to next ROW
            ++nColumn;
            // Cells are visited row by row. With 3 columns, (2, r) is followed by (0, r+1).
            if (nColumn >= _listColumns.Count)
            {
                nColumn = 0;
                ++nRow;
            }

            // Check come back for wrapping
            if (nRow > _bottomRow)
            {
                // With Wrap set, the step after the last cell goes back to the first cell, so the
                // cursor never becomes Empty.
                if (_bWrap)
                {
                    nColumn = 0;
                    nRow = _topRow;
                }
                else
                {
                    _cellCurrent = Cell.Empty;
                    return;
                }
            }

            _cellCurrent = new Cell(nColumn, nRow);
        }

        /// <summary>
        /// Position to the Previous cell
        /// </summary>
        public void MovePrevious()
        {
            if (_cellCurrent.IsEmpty) return;

            // Go to previous
            int nColumn = _cellCurrent.Column;
            int nRow = _cellCurrent.Row;

            // Step back to previous ROW
            --nColumn;
            // With 3 columns, (0, r) steps back to (2, r-1).
            if (nColumn < 0)
            {
                nColumn = _listColumns.Count - 1;
                --nRow;
            }

            // Check come back for wrapping
            if (nRow < _topRow)
            {
                if (_bWrap)
                {
                    nColumn = _listColumns.Count - 1;
                    nRow = _bottomRow;
                }
                else
                {
                    _cellCurrent = Cell.Empty;
                    return;
                }
            }

            _cellCurrent = new Cell(nColumn, nRow);
        }
        /// <summary>
        /// Jump to the last cell
        /// </summary>
        public void MoveLast()
        {
            _cellCurrent = new Cell(_listColumns.Count-1, _bottomRow);
        }

        /// <summary>
        /// Check that the cell is in bounds
        /// </summary>
        /// <param name="cellCheck"></param>
        /// <returns></returns>
        public bool Contains(ICell cellCheck)
        {
            // An Empty cell fails this check only if its column or row falls outside the range;
            // IsValid depends on that.
            return (cellCheck.Column >= 0) && (cellCheck.Column < _listColumns.Count) && (cellCheck.Row >= _topRow) && (cellCheck.Row <= _bottomRow);
        }

        /// <summary>
        /// Force this position to within bounds
        /// </summary>
        /// <param name="cellSource"></param>
        /// <returns></returns>
        public Cell WithIn(ICell cellSource)
        {
            int nColumn = cellSource.Column;
            int nRow = cellSource.Row;

            // On an empty column list Count-1 is -1, so the result is never a valid column.
            int nColumnNew = Math.Min(Math.Max(nColumn, 0), _listColumns.Count-1);
            int nRowNew = Math.Max(nRow, _topRow);
            nRowNew = Math.Min(nRowNew, _bottomRow);

            return new Cell(nColumnNew, nRowNew);
        }

    }


    
}
