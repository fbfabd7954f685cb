/*
 * Replays the rows of an in-memory staging table held by the descriptor's container as a row
 * source. OpenSchema picks up the table and its columns and resets the cursor to the first row.
 * Each FetchRow copies one row's values into a shared list and advances, and Close drops the
 * table. FetchRow returns false until OpenSchema has found a table.
 */
namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    using Descriptor;
    using WelmeLio.Core.Text.Serialisation;
    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using WelmeLio.Core.TextTable.Storage.Shared.Storage;
    using System;
    using System.Collections.Generic;
    using DataColumn = WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn;

    public class SourceTableBuffer : SourceBase
    {
        private readonly BufferSourceDescriptor _sourceDescriptor;
        private Stage.StageTable _bufferTable;
        private int _rowCurrent;
        private readonly List<string> _rowBuffer = [];

        public SourceTableBuffer(BufferSourceDescriptor sourceDescriptor)
            : base(null)
        {
            _sourceDescriptor = sourceDescriptor;
            _rowCurrent = -1;
        }
        public override Stage.StageColumnCollection OpenSchema()
        {
            Stage.StageColumnCollection stageColumns = new();

            _bufferTable = _sourceDescriptor.Container.BufferTable;
            _rowCurrent = 0;

            if (_bufferTable != null)
            {
                foreach (DataColumn bufferColumn in _bufferTable.Columns)
                {
                    stageColumns.AddShadowCopy(bufferColumn);
                }
            }
            return stageColumns;
        }
        public override bool FetchRow(Model.SourceData rowData)
        {
            if (_bufferTable != null && _rowCurrent < _bufferTable.Rows.Count)
            {
                Stage.StageRow bufferRow = _bufferTable.Rows[_rowCurrent];
                // The same list is refilled for every row, so Cells from one call is overwritten
                // by the next, and a caller keeping rows must copy them. With three rows, calls
                // return true for indices 0, 1 and 2, and false from the fourth call on.
                _rowBuffer.Clear();
                bufferRow.GetValues(_rowBuffer);

                rowData.Source = null;
                rowData.Cells = _rowBuffer;

                _rowCurrent++;
                return true;
            }

            // When no row remains, or no table was found, the caller's Cells is also cleared to
            // null.
            rowData.Source = null;
            rowData.Cells = null;
            return false;
        }
        public override void Close()
        {
            _bufferTable = null;
            _rowCurrent = -1;
        }
    }
}
