using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Implementation.TableRecord;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStore.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.TableReader.XMLTableReader;
using System.Collections.Generic;
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Constant;

namespace DataApp.Shared.Engine.ExchangeEdit.Source
{
    /// <summary>
    /// An XML source that returns the rows of each element record as they are read.
    /// </summary>
    public class SourceXML : SourceBase
    {
        private readonly AdaptorXML _adaptor;
        private Interface.IReaderText? _textReader = null;
        private XMLDataReader? _xmlReader = null;
        /// <summary>
        /// Column set taken from the first record; it fixes the order and count of values in every
        /// row returned.
        /// </summary>
        private DataColumnCollection<DataColumn>? _recordColumns = null;
        /// <summary>
        /// Shared buffer: each FetchRowText call overwrites what the last call returned.
        /// </summary>
        private readonly List<string> _rowBuffer = [];
        private RecordTable? _recordCurrent = null;
        private int _rowCurrent = -1;
        private long _sourceSize = 0;

        public SourceXML(AdaptorXML sourceDescriptor, NameValueBagObject valueBag)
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
            // Opened first, because the XML reader, Size and EncodingDocument all rely on the
            // opened reader.
            _textReader = _adaptor.Container.CreateReader(docEncoding, _adaptor.Configuration.AutoDetectFallbackEncoding, ValueBag);
            _textReader.Open();

            _xmlReader = new XMLDataReader(_textReader.Reader, _adaptor.Configuration.ContainerPath, _adaptor.Configuration.ElementName);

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
                // Not null after ReadRow returns true, since the index was checked against
                // Rows.Count.
                RecordRow rowSource = CurrentRow()!;

                // Copy all the data items from the underlying table's columns
                _rowBuffer.Clear();
                // Rows from later elements are read by the columns of the first record, in that
                // order.
                for (int c = 0; c < _recordColumns!.Count; c++)
                {
                    _rowBuffer.Add(rowSource[_recordColumns[c]]);
                }
                return _rowBuffer;
            }
            // End of data is signalled by null.
            return null;
        }

        /// <summary>
        /// Closes the source
        /// </summary>
        public override void Close()
        {
            // The XML reader goes before the text reader it wraps; nulling both makes repeated
            // Close calls harmless.
            if (_xmlReader != null)
            {
                _xmlReader.Dispose();
                _xmlReader = null;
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
            // The first row is read to get the columns; with no elements the schema is empty and
            // _recordColumns stays null.
            if (ReadRow())
            {
                // Copy all the underlying data columns
                _recordColumns = _recordCurrent!.CopyColumns();

                // Now set the display names for each column which will be what comes across to the client
                for (int c = 0; c < _recordColumns.Count; c++)
                {
                    schema.Add(_recordColumns[c].Name);
                }
                // Steps back one so the first FetchRowText returns the row used for the header.
                _rowCurrent = -1;
            }
            return schema;
        }

        private bool ReadRow()
        {
            _rowCurrent++;
            // Rows still left in the current record come before reading the next element.
            if (_recordCurrent != null && _rowCurrent < _recordCurrent.Rows.Count)
            {
                return true;
            }
            else
            {
                // Get the next record based on the Element Name passed in;
                while (_xmlReader!.Read())
                {
                    _recordCurrent = _xmlReader.Record;
                    // A record with no rows is passed over and the next record is read.
                    _rowCurrent = 0;
                    if (_recordCurrent!.Rows.Count > 0)
                    {
                        return true;
                    }
                }
            }

            // Reset at the end so CurrentRow gives null.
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

            return _rowCurrent >= _recordCurrent.Rows.Count ? null : _recordCurrent!.Rows[_rowCurrent];
        }
    }
}
