/*
 * Feeds the rows of a View to a clean run one at a time and writes the run's results back into the
 * View and its Table. OpenSchema must be called first. It places the cursor just before the first
 * row in range and returns the View's columns as a stage schema. Each FetchRow moves the cursor
 * forward one row. ApplyRowChanges then replaces, removes or splits that row, shifting the cursor
 * and range end so the next fetch reaches the next unread row. The ApplyColumnChanges methods add,
 * delete and reorder Table columns by ID to match a column collection.
 */
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Interface;
using System;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Specific
{
    public class CleanSource : ICleanSource
    {
        private readonly View _viewSource;

        private int _rowStart;
        private int _rowEnd;
        /// <summary>
        /// The range _rowStart to _rowEnd is inclusive. _rowNumber is the View index of the current
        /// row.
        /// </summary>
        private int _rowNumber;

        private readonly List<string> _rowBuffer = new List<string>();

        public CleanSource(View viewSource)
        {
            _viewSource = viewSource;

            _rowStart = 0;
            // For an empty View, the end is -1, so the first FetchRow returns false.
            _rowEnd = _viewSource.Rows.Count - 1;
        }

        public CleanSource(View viewSource, int startRow, int endRow)
        {
            _viewSource = viewSource;

            _rowStart = Math.Max(startRow, 0);
            // Both ends are clamped to the View. Example: startRow -3 and endRow 50 on a 10-row
            // View give the range 0 to 9.
            _rowEnd = Math.Min(endRow, _viewSource.Rows.Count - 1);
        }

        public void Dispose()
        {
        }

        public StageColumnCollection OpenSchema()
        {
            // The cursor is set one before the start because FetchRow increments it before
            // reading.
            _rowNumber = _rowStart - 1;
            return FetchSchema();
        }

        public void ApplyColumnChanges_Add(DataColumnCollection<DataColumn> columns)
        {
            try
            {
                Table sourceTable = _viewSource.Source;
                sourceTable.Columns.BeginEdit();

                for (int n = 0; n < columns.Count; n++)
                {
                    DataColumn newColumn = columns[n];

                    // Columns are matched by ID, not by name or position. A missing column is
                    // inserted as a copy at position n. An existing column only gets its name and
                    // data type updated.
                    Column editColumn = sourceTable.Columns.FindID(newColumn.ID);

                    if (editColumn == null)
                    {
                        editColumn = sourceTable.Columns.InsertCopy(n, newColumn);
                    }
                    editColumn.Name = newColumn.Name;
                    editColumn.DataType = newColumn.DataType;
                }
            }
            finally
            {
                // The finally block pairs EndEdit with BeginEdit even when a column update throws.
                _viewSource.Source.Columns.EndEdit();
            }
        }

        public bool FetchRow(StageColumnCollection sourceSchema, SourceData rowData)
        {
            _rowNumber++;

            if (_rowNumber <= _rowEnd)
            {
                int index = 0;
                Row sourceRow = _viewSource.Rows[_rowNumber];

                // The same list is handed to rowData.Cells on every fetch and is cleared and
                // refilled each time. A caller must copy any cells it keeps past the next
                // FetchRow.
                _rowBuffer.Clear();
                while (index < sourceSchema.Count)
                {
                    // One cell is read per schema column, in schema order.
                    _rowBuffer.Add(sourceRow[sourceSchema[index]]);
                    index++;
                }

                rowData.Source = null;
                rowData.Cells = _rowBuffer;

                return true;
            }
            else
            {
                return false;
            }
        }

        public void ApplyRowChanges(DataColumnCollection<DataColumn> columns, DataStage dataStage)
        {
            StageTable targetTable = dataStage.Output;
            // The number of output rows the stage produced for the current row decides what
            // happens.
            switch (dataStage.Output.Rows.Count)
            {
                case 0: // Row has been removed

                    _viewSource.Rows.RemoveAt(_rowNumber);
                    // The cursor and end step back together. Example: at cursor 4 with end 9,
                    // removal gives cursor 3 and end 8. The next fetch then reads index 4, which
                    // was row 5.
                    _rowNumber--;
                    _rowEnd--;
                    break;
                case 1: // No effect

                    Row sourceRow = _viewSource.Rows[_rowNumber];
                    UpdateTargetRow(columns, targetTable.Rows[0], sourceRow);
                    break;
                default: // Multiple row

                    // The first output row overwrites the current row, and each further one is
                    // inserted right after it. Example: three output rows at cursor 4 with end 9
                    // fill rows 4, 5 and 6. That leaves cursor 6 and end 11, so the next fetch
                    // reads the former row 5, now at index 7.
                    for (int n = 0; n < targetTable.Rows.Count; n++)
                    {
                        if (n == 0)
                        {
                            sourceRow = _viewSource.Rows[_rowNumber];
                        }
                        else
                        {
                            _rowNumber++;
                            _rowEnd++;

                            // The new row is created from the underlying Table and then inserted
                            // into the View at the cursor.
                            sourceRow = _viewSource.Source.CreateRow();
                            _viewSource.Rows.Insert(_rowNumber, sourceRow);
                        }

                        UpdateTargetRow(columns, targetTable.Rows[n], sourceRow);
                    }
                    break;
            }
        }

        public void ApplyColumnChanges_Remove(DataColumnCollection<DataColumn> columns)
        {
            Table sourceTable = _viewSource.Source;

            List<Column> deleteColumns = new List<Column>();

            for (int n = 0; n < sourceTable.Columns.Count; n++)
            {
                // Columns to delete are collected first and removed in one ColumnsDelete call, so
                // no removal shifts indexes during the scan.
                if (columns.ContainsID(sourceTable.Columns[n].ID) == false)
                {
                    deleteColumns.Add(sourceTable.Columns[n]);
                }
            }

            _viewSource.ColumnsDelete(deleteColumns);
        }

        public void ApplyColumnChanges_Align(DataColumnCollection<DataColumn> columns)
        {
            try
            {
                Table sourceTable = _viewSource.Source;
                sourceTable.Columns.BeginEdit();

                for (int n = 0; n < columns.Count; n++)
                {
                    DataColumn newColumn = columns[n];

                    Column editColumn = sourceTable.Columns.FindID(newColumn.ID);

                    if (editColumn != null)
                    {
                        // Each known column is moved to its index in the collection. Columns not
                        // found by ID are skipped. Example: a table of A, B, C with collection C,
                        // A moves C to 0, then A to 1.
                        editColumn.MoveItemTo(n);
                    }
                }
            }
            finally
            {
                _viewSource.Source.Columns.EndEdit();
            }
        }

        //// PRIVATE METHODS -------------------------------------------------- ////

        private StageColumnCollection FetchSchema()
        {
            StageColumnCollection targetSchema = new StageColumnCollection();
            for (int n = 0; n < _viewSource.Columns.Count; n++)
            {
                // The schema follows the View's column order.
                targetSchema.AddShadowCopy(_viewSource.Columns[n]);
            }
            return targetSchema;
        }

        /// <summary>
        /// Cells are copied from the stage output row, rowSource, into the View row, rowTarget, by
        /// column ID. Columns with no matching Table column are skipped, so their values are lost
        /// unless ApplyColumnChanges_Add has already added them.
        /// </summary>
        private void UpdateTargetRow(DataColumnCollection<DataColumn> columnsSource, StageRow rowSource, Row rowTarget)
        {
            Table sourceTable = _viewSource.Source;

            for (int n = 0; n < columnsSource.Count; n++)
            {
                DataColumn columnSource = columnsSource[n];
                Column targetColumn = sourceTable.Columns.FindID(columnSource.ID);

                if (targetColumn != null)
                {
                    rowTarget[targetColumn] = rowSource[columnSource];
                }
            }
        }
    }
}
