/*
 * Turns repeated XML elements into a flat row source. OpenSchema opens a text reader through the
 * stream container and passes it, with the descriptor's container path and element name, to
 * XMLDataReader. That reader yields records that each hold rows. ReadRow walks the rows of the
 * current record and pulls the next record when they run out, and FetchRow copies the current
 * row's values into a shared list. Columns are fixed from the first record read, and later rows
 * are read through those same columns.
 */
namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    using Descriptor;
    using Interface;
    using WelmeLio.Core.Architecture.Logging.Interface;
    using WelmeLio.Core.Text.Serialisation;
    using WelmeLio.Core.TextTable.Implementation.TableRecord;
    using WelmeLio.Core.TextTable.Storage.Shared.Storage;
    using WelmeLio.Core.TextTable.TableReader.XMLTableReader;
    using System;
    using System.Collections.Generic;
    using System.Text;
    using DataColumn = WelmeLio.Core.TextTable.Storage.Shared.Storage.DataColumn;
    using DataApp.Shared.Engine.Exchange.Constant;

    public class SourceXML : SourceBase
    {
        private readonly XMLSourceDescriptor _sourceDescriptor;
        private ITextReader _dataReader;
        private XMLDataReader _xmlReader;
        private DataColumnCollection<DataColumn> _recordColumns;
        private RecordTable _recordCurrent;
        /// <summary>
        /// Index of the current row within _recordCurrent; -1 means the next ReadRow starts at row
        /// 0.
        /// </summary>
        private int _rowCurrent = -1;
        private readonly List<string> _rowBuffer = [];


        public SourceXML(XMLSourceDescriptor sourceDescriptor, ILogTarget logTarget)
            : base(logTarget)
        {
            _sourceDescriptor = sourceDescriptor;
        }

        public override Stage.StageColumnCollection OpenSchema()
        {
            // Containers that are not stream-based yield null and leave the readers unset.
            if (_sourceDescriptor.Container is not ISourceContainerDescriptorStream streamSource)
            {
                return null;
            }

            ValueBag[ValueCode.RequiredEncoding] = _sourceDescriptor.Instance.Encoding;
            _dataReader = streamSource.CreateReaderText(_sourceDescriptor, ValueBag);

            _xmlReader = new XMLDataReader(_dataReader.Reader, _sourceDescriptor.Instance.ContainerPath, _sourceDescriptor.Instance.ElementName);

            // Taken after _dataReader.Reader has opened the source, when the encoding is known.
            ValueBag[ValueCode.TextEncoding] = _dataReader.EncodingDocument;
            return FetchHeader();
        }
        public override bool FetchRow(Model.SourceData rowData)
        {
            if (ReadRow())
            {
                RecordRow recordRow = CurrentRow();

                _rowBuffer.Clear();

                // Values are taken in the order of the columns captured by FetchHeader.
                for (int index = 0; index < _recordColumns.Count; index++)
                {
                    _rowBuffer.Add(recordRow[_recordColumns[index]]);
                }

                rowData.Source = null;
                // _rowBuffer is reused, so these Cells are overwritten by the next call.
                rowData.Cells = _rowBuffer;
                return true;
            }
            return false;
        }
        public override void Close()
        {
            if (_xmlReader != null)
            {
                _xmlReader.Dispose();
                _xmlReader = null;
            }
            if (_dataReader != null)
            {
                _dataReader.Dispose();
                _dataReader = null;
            }
        }
        private Stage.StageColumnCollection FetchHeader()
        {
            Stage.StageColumnCollection stageColumns = [];

            // Reads the first row only to learn the columns; if there are no rows at all, the
            // result is empty.
            if (ReadRow())
            {
                _recordColumns = _recordCurrent.CopyColumns();
                for (int index = 0; index < _recordColumns.Count; index++)
                {
                    stageColumns.Add(_recordColumns[index].Name, null);
                }

                // Rewinds within the first record, so the next ReadRow moves to 0 and FetchRow
                // returns that first row instead of skipping it.
                _rowCurrent = -1;
            }
            return stageColumns;
        }
        private bool ReadRow()
        {
            // With a first record of two rows, -1 becomes 0 and then 1 on successive calls; at 2
            // the loop loads the next record and restarts at 0.
            _rowCurrent++;

            // When the current record is used up, the next record is pulled; records with no rows
            // are passed over.
            while ((_recordCurrent == null) || ((_rowCurrent >= _recordCurrent.Rows.Count)))
            {
                if (_xmlReader.Read())
                {
                    _recordCurrent = _xmlReader.Record;
                    _rowCurrent = 0;
                    continue;
                }

                // Once input is exhausted the state is cleared, so CurrentRow returns null.
                _recordCurrent = null;
                _rowCurrent = -1;
                return false;
            }

            return true;
        }
        private RecordRow CurrentRow()
        {
            if (_recordCurrent == null)
            {
                return null;
            }

            // Null when no record is loaded or the index is past the record's last row.
            return (_rowCurrent >= _recordCurrent.Rows.Count) ? null : _recordCurrent.Rows[_rowCurrent];
        }
    }
}
