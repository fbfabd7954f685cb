using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Helper;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;
using System.Collections.Generic;
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Constant;

namespace DataApp.Shared.Engine.ExchangeEdit.Source
{
    /// <summary>
    /// Implementation of a text Token reader. This engine supports either a delimited set of token's by delimiter of any length (for example having a multi-character separator ChurltyTemp would act as a token delmiiter) We also support no delimiter
    /// whereby each character in a row is assigned a bucket - this is achieved by passing in a token delimiter of an empty string - there are trade-offs in performance for these token types but it is more and implementation robust way of reading
    /// formatted text files - for example EBCDIC files often use the no token delimited versions with schemas for the interpretation. You could represent a table with a series of row lines each with a different schema and format if you wanted!
    /// </summary>
    public class SourceToken : SourceBase
    {
        private readonly AdaptorToken _adaptor;
        private IReaderText? _textReader = null;
        /// <summary>
        /// Reads delimited or fixed-layout text through the cell parser built from the configured
        /// token set.
        /// </summary>
        private TextDataReader? _csvReader = null;
        private long _sourceSize = 0;

        public SourceToken(AdaptorToken sourceDescriptor, NameValueBagObject valueBag)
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
            // now open the CSV reader
            ICellParser cellParser = CellParserFactory.FromTokenSet(_adaptor.Configuration.Tokens);
            Encoding docEncoding = _adaptor.Configuration.CreateEncoding(false);
            // Opened before the TextDataReader is created, since that reader wraps its Reader.
            _textReader = _adaptor.Container.CreateReader(docEncoding,  _adaptor.Configuration.AutoDetectFallbackEncoding, ValueBag);
            _textReader.Open();

            // With HasHeader the first line gives the column names; without it Headers may be null
            // and the schema is empty.
            _csvReader = new TextDataReader(_textReader.Reader, cellParser, _adaptor.Configuration.HasHeader);

            // A null size is reported as 0.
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
        public override List<string>? FetchRowText()
        {
            // Null marks the end of the data. Unlike the JSON and XML sources, no row is read
            // ahead to build the schema.
            return _csvReader!.Read() ? _csvReader.GetValues() : null;
        }

        /// <summary>
        /// Closes the source
        /// </summary>
        public override void Close()
        {
            // The token reader is disposed before the text reader beneath it, and both fields are
            // cleared so Close may be called again.
            if (_csvReader != null)
            {
                _csvReader.Dispose();
                _csvReader = null;
            }
            if (_textReader != null)
            {
                _textReader.Dispose();
                _textReader = null;
            }
        }

        #region Implementation

        public ColumnCollection? FetchHeader()
        {
            ColumnCollection schema = [];
            // Called before OpenSchema it returns an empty schema, as _csvReader is still null.
            if (_csvReader?.Headers != null)
            {
                for (int c = 0; c < _csvReader.Headers!.Count; c++)
                {
                    schema.Add(_csvReader.Headers[c].Name);
                }
            }
            return schema;
        }

        #endregion
    }
}
