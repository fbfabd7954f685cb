/*
 * Reads delimited text as a row source. OpenSchema builds a text reader from the adaptor's
 * container and configuration, and can run delimiter detection while the reader opens. It then
 * wraps the reader in a TextDataReader whose cell parser comes from the resulting delimiter set,
 * and returns the header names as columns. FetchRowText returns one record per call until it
 * returns null, while Size and Position report progress from the text reader. Close writes what
 * was observed back into the adaptor configuration: the estimated record and field separators,
 * whether the input ended with a trailing line, the encoding details and the delimiter set.
 * OpenSchema must run before FetchRowText.
 */
using System.Collections.Generic;
using WelmeLio.Core.Text.Constant;
using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Detect.Delimit;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Helper;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;
using WelmeLio.Core.TextTable.TabularFormat;
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Constant;

// System.Text.Encoding <> WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported

#nullable enable

namespace DataApp.Shared.Engine.ExchangeEdit.Source;

public class SourceCSV : SourceBase
{
    private readonly AdaptorCSV _adaptor;

    /// <summary>
    /// Starts as the configured delimiter set and is refined by DetectDelimeters. OpenSchema builds
    /// the cell parser from it, and Close stores it back into the configuration.
    /// </summary>
    private DelimeterSet? _delimeterSet;
    private IReaderText? _textReader;
    private TextDataReader? _csvReader;
    private long _sourceSize;


    public SourceCSV(AdaptorCSV adaptor, NameValueBagObject valueBag) : base(valueBag)
    {
        _adaptor = adaptor;
    }

    /// <inheritdoc />
    public override long Size => _sourceSize;

    /// <inheritdoc />
    public override long Position
    {
        // Reports 0 before OpenSchema, after Close, and whenever the text reader cannot give a
        // position.
        get => _textReader == null ? 0 : _textReader.Position ?? 0;
    }

    public override ColumnCollection OpenSchema()
    {
        ColumnCollection? columnCollection;
        ICellParser cellParser;
        System.Text.Encoding? enc;

        enc = _adaptor.Configuration.CreateEncoding(false);
        _textReader = _adaptor.Container.CreateReader(enc, _adaptor.Configuration.AutoDetectFallbackEncoding, ValueBag);
        _delimeterSet = _adaptor.Configuration.Delimeters;

        // Open is called before the cell parser is built below, so any change DetectDelimeters
        // makes to _delimeterSet during this call is what the parser uses.
        if (_adaptor.ExchangeOptions.AutoDetectEnabled)
            _textReader.Open(DetectDelimeters);
        else
            _textReader.Open(null);

        cellParser = CellParserFactory.FromTokenSet(_delimeterSet, _adaptor.ExchangeOptions.MaxCellSize.ToMaxCellSizeChars());

        _csvReader = new TextDataReader(_textReader.Reader, cellParser, _adaptor.Configuration.HasHeader, _adaptor.Configuration.LinesToSkip);
        // A size the reader cannot report is stored as 0.
        _sourceSize = _textReader.Size ?? 0;

        columnCollection = FetchHeader();

        // Stores the reader's skipped lines in the value bag under LinesSkipped. TargetCSV reads
        // that key when its configuration keeps skipped lines.
        ValueBag[ValueCode.LinesSkipped] = _csvReader.SkippedLines;

        return columnCollection;
    }

    /// <summary>
    /// Returns null once the reader has no more records. OpenSchema must have run first, because
    /// _csvReader is only created there.
    /// </summary>
    public override List<string>? FetchRowText() => _csvReader!.Read() ? _csvReader!.GetValues() : null;

    public override void Close()
    {
        if (_csvReader != null)
        {
            // The line-break estimates and the trailing-line flag are taken before disposing. This
            // lets a later write with this configuration reproduce the same separators and final
            // line, as TargetCSV does from LineSeperator, CellSeperator and AppendExtraLine.
            _csvReader.EstimateLineBreaks(out Format recordSeparator, out Format fieldSeparator);
            _adaptor.Configuration.LineSeperator = recordSeparator;
            _adaptor.Configuration.CellSeperator = fieldSeparator;
            _adaptor.Configuration.AppendExtraLine = _csvReader.HadTrailingLine;

            _csvReader.Dispose();
            _csvReader = null;
        }

        if (_textReader != null)
        {
            // Encoding details are copied back only when the reader determined a document
            // encoding; otherwise the configured values stay as they were.
            if (_textReader.EncodingDocument != null)
            {
                _adaptor.Configuration.Compressed = _textReader.Compressed ?? false;
                _adaptor.Configuration.Encoding = _textReader.EncodingDocument?.DecodeEncoding();
                _adaptor.Configuration.EncodingSpecific = _textReader.EncodingDocument?.WebName;
                _adaptor.Configuration.EncodingHeader = _textReader?.EncodingHeader;
            }

            _textReader.Dispose();
            _textReader = null;
        }

        _adaptor.Configuration.Delimeters = _delimeterSet!;
    }

    /// <summary>
    /// Returns an empty collection when the input has no header row or the reader is not open.
    /// Otherwise it returns one column per header name, in file order.
    /// </summary>
    private ColumnCollection FetchHeader()
    {
        ColumnCollection? colCollection = new();

        if (_csvReader?.Headers != null)
        {
            for (int intField = 0; intField < _csvReader.Headers.Count; intField++)
                colCollection.Add(_csvReader.Headers[intField].Name);
        }

        return colCollection;
    }

    /// <summary>
    /// Detect the file delimeters.
    /// </summary>
    private void DetectDelimeters(System.IO.TextReader textReader)
    {
        DelimeterSet? delimiters = DelimitDetectorHelper.ProcessText(textReader);
        // A null detection result leaves _delimeterSet as configured.
        if (delimiters != null)
        {
            _delimeterSet!.UpdateFrom(delimiters);

            // Attempt to use profile data to fill out unused field:

            if (_adaptor.Configuration?.DelimetersProfile != null)
            {
                // Profile values only fill gaps. The open/close characters and the escape
                // character are taken from DelimetersProfile only when detection found none and
                // the matching exchange option allows it.
                if (!DelimeterSet.HasOpenClose(_delimeterSet) && _adaptor.ExchangeOptions.UseProfileOpenClose)
                    _delimeterSet!.UpdateFromFilledOpenClose(_adaptor.Configuration.DelimetersProfile);
                if (!DelimeterSet.HasEscape(_delimeterSet) && _adaptor.ExchangeOptions.UseProfileEscape)
                    _delimeterSet!.EscapeCharacter = _adaptor.Configuration.DelimetersProfile.EscapeCharacter;
            }
        }
    }
}
