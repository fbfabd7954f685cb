/*
 * Reads one table from an HTML document as a row source. OpenSchema picks the table by the
 * configured element index and attribute name and value, opens a text reader from the adaptor's
 * container, and wraps it in an HTMLDataReader. It returns the header names as columns and also
 * puts the document encoding into the value bag. FetchRowText returns one row per call until it
 * returns null, and Close disposes both readers.
 */
using System.Collections.Generic;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.TableReader.HTMLTableReader;
using WelmeLio.Core.TextTable.TabularFormat;
using WelmeLio.Core.WEB.Markup.HTML.Common;
using WelmeLio.Core.WEB.Markup.HTML.Constant;
using DataApp.Shared.Engine.ExchangeEdit.Interface;


using DataApp.Shared.Engine.ExchangeEdit.Shared;
// System.Text.Encoding <> WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Constant;


#nullable enable

namespace DataApp.Shared.Engine.ExchangeEdit.Source;

public class SourceHTML : SourceBase
{
    private readonly AdaptorHTMLTable _adaptor;

    private IReaderText? _textReader;
    private HTMLDataReader? _htmlReader;
    private long _sourceSize;
    /// <summary>
    /// Reused for every row, so the list FetchRowText returns is cleared and refilled by the next
    /// call. A caller that keeps a row must copy it.
    /// </summary>
    private readonly List<string> _rowBuffer = new();


    public SourceHTML(AdaptorHTMLTable sourceDescriptor, NameValueBagObject valueBag) : base(valueBag)
    {
        _adaptor = sourceDescriptor;
    }

    /// <inheritdoc />
    public override long Size => _sourceSize;

    /// <inheritdoc />
    public override long Position
    {
        get => _textReader == null ? 0 : _textReader.Position ?? 0;
    }

    public override ColumnCollection OpenSchema()
    {
        System.Text.Encoding? enc;
        // Targets a table element; the configured index and attribute filters below narrow which
        // table is read.
        ElementIdentifier eLocation = new(TagID.table);

        eLocation.ElementIndex = _adaptor.Configuration.ElementIndex;
        eLocation.AttributeName = _adaptor.Configuration.AttributeName;
        eLocation.AttributeValue = _adaptor.Configuration.AttributeValue;

        enc = _adaptor.Configuration.CreateEncoding(false);

        _textReader = _adaptor.Container.CreateReader(enc, _adaptor.Configuration.AutoDetectFallbackEncoding, ValueBag);

        // Opened without a detection callback, so no delimiter or format detection runs here.
        _textReader.Open(null);

        _htmlReader = new HTMLDataReader(_textReader.Reader, eLocation, _adaptor.Configuration.HasHeader);
        _sourceSize = _textReader.Size ?? 0;

        // Stores the reader's document encoding under TextEncoding, which may be null if no
        // encoding was determined.
        ValueBag![ValueCode.TextEncoding] = _textReader.EncodingDocument;

        return FetchHeader();
    }

    public override List<string>? FetchRowText()
    {
        if (_htmlReader!.Read())
        {
            _rowBuffer.Clear();
            _htmlReader.GetValues(_rowBuffer);

            return _rowBuffer;
        }

        return null;
    }

    public override void Close()
    {
        if (_htmlReader != null)
        {
            _htmlReader.Dispose();
            _htmlReader = null;
        }

        if (_textReader != null)
        {
            _textReader.Dispose();
            _textReader = null;
        }
    }

    /// <summary>
    /// Returns an empty collection when the reader has no headers or is not open.
    /// </summary>
    public ColumnCollection FetchHeader()
    {
        ColumnCollection? colCollection = new();

        if (_htmlReader?.Headers != null)
        {
            for (int intField = 0; intField < _htmlReader.Headers.Count; intField++)
                colCollection.Add(_htmlReader.Headers[intField].Name);
        }

        return colCollection;
    }
}
