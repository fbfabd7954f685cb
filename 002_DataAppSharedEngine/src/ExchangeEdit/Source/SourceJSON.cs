using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Implementation.TableRecord;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.TableReader.JSONTableReader;
using System.Collections.Generic;
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Constant;

namespace DataApp.Shared.Engine.ExchangeEdit.Source
{
    /// <summary>
    /// A JSON reader that decodes as the reader is written. This differs to most other JSON readers in this it doesn't require the entire file to be parsed before the field data is returned rather the data is returned as it is read.
    /// </summary>
    public class SourceJSON : SourceBase
    {
        private readonly AdaptorJSON _adaptor;
        private Interface.IReaderText? _textReader = null;
        private JSONDataReader? _jsonReader = null;
        private DataColumnCollection<DataColumn>? _recordColumns = null;
        /// <summary>
        /// Reused for every row, so the list returned by FetchRowText is overwritten on the next
        /// call; callers must copy it if they keep it.
        /// </summary>
        private readonly List<string> _rowBuffer = [];
        private RecordTable? _recordCurrent = null;
        /// <summary>
        /// Index into the rows of _recordCurrent; -1 means no row has been consumed from the
        /// current record.
        /// </summary>
        private int _rowCurrent = -1;
        private long _sourceSize = 0;

        public SourceJSON(AdaptorJSON sourceDescriptor, NameValueBagObject valueBag)
                : base(valueBag)
        {
            _adaptor = sourceDescriptor;
        }

        /// <summary>
        /// Gets the size of the source data in bytes (or characters)
        /// </summary>
        public override long Size
        {
            get
            {
                return _sourceSize;
            }
        }

        public override long Position
        {
            get
            {
                return _textReader?.Position ?? 0;
            }
        }

        /// <summary>
        /// Opens the schema associated within the source
        /// </summary>
        /// <returns></returns>
        public override ColumnCollection? OpenSchema()
        {
            Encoding docEncoding = _adaptor.Configuration.CreateEncoding(false);
            // The reader must be opened before the JSON reader is built on its Reader and before
            // Size and EncodingDocument are read.
            _textReader = _adaptor.Container.CreateReader(docEncoding, _adaptor.Configuration.AutoDetectFallbackEncoding, ValueBag);
            _textReader.Open();

            _jsonReader = new JSONDataReader(_textReader.Reader, _adaptor.Configuration.ContainerPath, _adaptor.Configuration.ElementName);

            // A null size becomes 0, so progress based on Position over Size must allow for a zero
            // divisor.
            _sourceSize = _textReader.Size ?? 0;

            // Record the encoding in the value bag so it may be patched for any target use;
            ValueBag[ValueCode.TextEncoding] = _textReader.EncodingDocument;

            // FetchRowText the schema and cache and return it;
            return FetchHeader();
        }

        /// <summary>
        /// Fetches the raw row text as text items from the source
        /// </summary>
        /// <returns></returns>
        public override List<string> FetchRowText()
        {
            if (ReadRow())
            {
                // ReadRow only returns true with _rowCurrent inside Rows, so CurrentRow is not
                // null here.
                RecordRow rowSource = CurrentRow()!;

                // Copy all the data items from the underlying table's columns
                _rowBuffer.Clear();
                // Values are taken by the columns copied from the first record, so every row comes
                // back in header order with the same count, even if a later record holds other
                // columns.
                for (int c = 0; c < _recordColumns!.Count; c++)
                {
                    _rowBuffer.Add(rowSource[_recordColumns[c]]);
                }
                return _rowBuffer;
            }
            // Null marks the end of the data, despite the non-nullable return type.
            return null;
        }

        /// <summary>
        /// Closes the source
        /// </summary>
        public override void Close()
        {
            // The JSON reader is disposed before the text reader it reads from; both are set to
            // null so a second Close does nothing.
            if (_jsonReader != null)
            {
                _jsonReader.Dispose();
                _jsonReader = null;
            }

            if (_textReader != null)
            {
                _textReader.Dispose();
                _textReader = null;
            }
        }

        private ColumnCollection? FetchHeader()
        {
            ColumnCollection schema = [];
            // Reading the first row to learn the columns consumes it; an empty source gives an
            // empty schema and leaves _recordColumns null.
            if (ReadRow())
            {
                // Copy all the underlying data columns
                _recordColumns = _recordCurrent!.CopyColumns();

                // Now set the display names for each column which will be what comes across to the client
                for (int c = 0; c < _recordColumns.Count; c++)
                {
                    schema.Add(_recordColumns[c].Name);
                }
                // Rewinds to before the first row of the cached record so the next ReadRow returns
                // that same row again, and it is not lost.
                _rowCurrent = -1;
            }
            return schema;
        }

        private bool ReadRow()
        {
            // Moves on within the current record first; a new record is read only when its rows
            // are used up.
            _rowCurrent++;
            if (_recordCurrent != null && _rowCurrent < _recordCurrent.Rows.Count)
            {
                return true;
            }
            else
            {
                // Get the next record based on the Element Name passed in;
                while (_jsonReader!.Read())
                {
                    _recordCurrent = _jsonReader.Record;
                    // A record with no rows is passed over and the next record is read.
                    _rowCurrent = 0;
                    if (_recordCurrent!.Rows.Count > 0)
                    {
                        return true;
                    }
                }
            }

            // At the end both fields are reset so CurrentRow returns null.
            _recordCurrent = null;
            _rowCurrent = -1;
            return false;
        }

        private RecordRow? CurrentRow()
        {
            if (_recordCurrent == null)
            {
                return null;
            }

            // Guards against an index past the last row, for example when the record holds no
            // rows.
            return _rowCurrent >= _recordCurrent.Rows.Count ? null : _recordCurrent!.Rows[_rowCurrent];
        }
    }
}
