/*
 * Reads a Markdown table as a data source. OpenSchema has to come first: it builds a text reader
 * from the adaptor's container with the configured encoding and the auto-detect fallback, opens
 * it, wraps it in a Markdown table reader, records the size and the document encoding found, and
 * returns the column names as the schema. FetchRowText then yields one row of cell strings per
 * call, and Close disposes both readers.
 */
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.TableReader.MarkDownTableReader;
using System.Collections.Generic;
using DataApp.Shared.Engine.ExchangeEdit.Constant;

namespace DataApp.Shared.Engine.ExchangeEdit.Source
{
    public class SourceMarkdown : SourceBase
    {
        public SourceMarkdown(AdaptorMarkdown sourceDescriptor, NameValueBagObject valueBag)
            : base(valueBag)
        {
            _adaptor = sourceDescriptor;
        }

        public override long Size => _sourceSize;

        public override long Position
        {
            get
            {
                // Before OpenSchema, after Close, or when the reader reports no position, the
                // position is 0.
                return _textReader == null ? 0 : _textReader.Position ?? 0;
            }
        }

        public override ColumnCollection OpenSchema()
        {
            var docEncoding = _adaptor.Configuration.CreateEncoding(false);

            _textReader = _adaptor.Container.CreateReader(docEncoding
                , _adaptor.Configuration.AutoDetectFallbackEncoding
                , this.ValueBag);

            _textReader.Open(null);

            _markdownReader = new MarkdownDataReader(_textReader.Reader);
            _sourceSize = _textReader.Size ?? 0;

            // Set the document encoding in the bag
            this.ValueBag[ValueCode.TextEncoding] = _textReader.EncodingDocument;

            // Return the header
            return FetchHeader();
        }

        public override List<string> FetchRowText()
        {
            // Returns null once the table has no more rows; it needs OpenSchema to have created
            // the reader.
            return _markdownReader.Read() ? _markdownReader.GetValues() : null;
        }

        public override void Close()
        {
            // The Markdown reader is disposed before the text reader it reads from, and both
            // fields are nulled so a second Close does nothing.
            if (_markdownReader != null)
            {
                _markdownReader.Dispose();
                _markdownReader = null;
            }

            if (_textReader != null)
            {
                _textReader.Dispose();
                _textReader = null;
            }
        }

        /// <summary>
        /// Gives names only, with no types; an unopened reader or a table without headers gives an
        /// empty collection.
        /// </summary>
        public ColumnCollection FetchHeader()
        {
            ColumnCollection schemaTarget = new ColumnCollection();
            if (_markdownReader?.Headers != null)
            {
                for (int iIndex = 0; iIndex < _markdownReader.Headers.Count; iIndex++)
                {
                    // Simplified header - no types available
                    schemaTarget.Add(_markdownReader.Headers[iIndex].Name);
                }
            }

            // Header fetched
            return schemaTarget;
        }

        private readonly AdaptorMarkdown _adaptor;
        private IReaderText _textReader;
        private MarkdownDataReader _markdownReader;
        private long _sourceSize;
    }
}
