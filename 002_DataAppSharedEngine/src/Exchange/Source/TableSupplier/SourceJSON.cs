/*
 * Flattens JSON into rows for staging. The JSONDataReader, given ContainerPath and ElementName,
 * yields records that each hold a table of rows. ReadRow walks the rows of the current record and
 * moves to the next record when they run out. FetchRow projects each row onto the column list
 * fixed from the first non-empty record. _recordCurrent and _rowCurrent form one cursor shared by
 * FetchHeader, ReadRow and FetchRow.
 */
using System;
using System.Collections.Generic;
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.TextTable.Implementation.TableRecord;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.TableReader.JSONTableReader;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    public class SourceJSON : SourceBase
    {
        private readonly JSONSourceDescriptor _sourceDescriptor;
        
        private ITextReader _dataReader;
        
        private JSONDataReader _jsonReader;
        /// <summary>
        /// Column layout taken from the first record that has rows; every later row is looked up by
        /// these columns.
        /// </summary>
        private DataColumnCollection<DataColumn> _recordColumns;

        private RecordTable _recordCurrent;

        private readonly List<string> _rowBuffer = new();
        /// <summary>
        /// Index into the current record's rows; -1 means the cursor sits before the first row.
        /// </summary>
        private int _rowCurrent = -1;

        public SourceJSON(JSONSourceDescriptor sourceDescriptor, ILogTarget logTarget) : base(logTarget)
        {
            _sourceDescriptor = sourceDescriptor;
        }

        public override StageColumnCollection OpenSchema()
        {
            if (_sourceDescriptor.Container is not ISourceContainerDescriptorStream containerDescriptor)
            {
                return null;
            }
            
            ValueBag[ValueCode.RequiredEncoding] = _sourceDescriptor.Instance.Encoding;
                            
            _dataReader = containerDescriptor.CreateReaderText(_sourceDescriptor, ValueBag);
            
            _jsonReader = new JSONDataReader(_dataReader.Reader, _sourceDescriptor.Instance.ContainerPath, _sourceDescriptor.Instance.ElementName);

            ValueBag[ValueCode.TextEncoding] = _dataReader.EncodingDocument;

            return FetchHeader();
        }

        public override bool FetchRow(SourceData rowData)
        {
            if(ReadRow())
            {
                // ReadRow has just returned true, so the index lies inside the current record and
                // the row is not null.
                RecordRow currentRow = CurrentRow();

                _rowBuffer.Clear();
                
                for (int i = 0; i < _recordColumns.Count; i++)
                {
                    _rowBuffer.Add(currentRow[_recordColumns[i]]);
                }

                rowData.Source = null;
                rowData.Cells = _rowBuffer;
                return true;
            }
            return false;
        }

        public override void Close()
        {
            _jsonReader?.Dispose();
            _jsonReader = null;

            _dataReader?.Dispose();
            _dataReader = null;
        }

        #region Private

        private StageColumnCollection FetchHeader()
        {
            StageColumnCollection columns = new();

            // If no record has rows, the collection stays empty and _recordColumns stays null.
            // FetchRow then finds no row either, so the null list is never read.
            if (ReadRow())
            {
                _recordColumns = _recordCurrent.CopyColumns();

                for (int i = 0; i < _recordColumns.Count; i++)
                {
                    columns.Add(_recordColumns[i].Name, null);
                }

                // Rewinds to -1 so the next ReadRow increments to 0 and FetchRow returns this
                // first row again. Example: with a first record of 3 rows, FetchHeader stops on
                // row 0, then FetchRow serves rows 0, 1 and 2 before reading the next record.
                _rowCurrent = -1;
            }
            return columns;
        }
        

        private bool ReadRow()
        {
            // Advances first, so a cursor at -1 lands on row 0.
            _rowCurrent++;

            if (_recordCurrent != null &&
                _rowCurrent < _recordCurrent.Rows.Count)
            {
                return true;
            }

            while (_jsonReader.Read())
            {
                _recordCurrent = _jsonReader.Record;

                // A new record restarts at row 0; records with no rows are skipped by continuing
                // the loop.
                _rowCurrent = 0;

                if (_recordCurrent.Rows.Count > 0)
                {
                    return true;
                }
            }

            // At the end the cursor is cleared, so CurrentRow returns null.
            _recordCurrent = null;
            
            _rowCurrent = -1;

            return false;
        }

        private RecordRow CurrentRow()
        {
            if (_recordCurrent == null)
            {
                return null;
            }

            if(_rowCurrent >= _recordCurrent.Rows.Count)
            {
                return null;
            }

            return _recordCurrent.Rows[_rowCurrent];
        }

        #endregion
    }
}
