/*
 * Writes rows as JSON objects, one per row, with each column name as the key and its value
 * serialised according to the column's type. With CreateRootObject the objects are wrapped in an
 * array between [ and ] and separated by commas; without it they follow one another separated only
 * by line breaks. CompactFormat puts each object on one line with fields separated by a comma and
 * a space; otherwise each field gets its own tab-indented line. _indent tracks nesting depth
 * across OutputOpen, WriteRow and OutputClose, and _rowCount decides whether a separator comes
 * before a row.
 */
using WelmeLio.Core.Text.Serialisation.Accessor;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.Serialisation.JSON.Helper;
using WelmeLio.Core.Text.Serialisation.JSON.Output;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;

// System.Text.Encoding <> WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported

#nullable enable

#pragma warning disable IDE0130
#pragma warning disable CA1062

#nullable enable

namespace DataApp.Shared.Engine.ExchangeEdit.Target;

public class TargetJSON : TargetBase
{
    private readonly AdaptorJSON _adaptor;
    /// <summary>
    /// Shared formatting options for every key and value written.
    /// </summary>
    private readonly OutputOptions _outputOptions = new();
    private IWriterText? _textStorage;
    private int _rowCount;
    private int _indent;
    /// <summary>
    /// Indexed by each column's SystemType to supply the type metadata FormatterHelper.Write needs
    /// for the value.
    /// </summary>
    private readonly TypeMetaCache _metaCache = new();
    private bool _createRootObject;
    private bool _compactFormat;

    public TargetJSON(AdaptorJSON targetDescriptor, NameValueBagObject valueBag) : base(valueBag) => _adaptor = targetDescriptor;

    public IWriterText? Storage => _textStorage;

    /// <inheritdoc />
    public override void Open(IColumnCollection sourceSchema)
    {
        _rowCount = 0;
        _createRootObject = _adaptor.Configuration.CreateRootObject;
        _compactFormat = _adaptor.Configuration.CompactFormat;

        Sink_Open();
        OutputOpen();
    }

    /// <inheritdoc />
    public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
    {
        int c = 0;

        RowOpen();

        // Fields sit one level deeper than their object. With a root array, the object is at one
        // tab and its fields at two.
        _indent++;

        for (; c < sourceSchema.Count; c++)
        {
            Column colSource = sourceSchema[c];
            CellOutput(c, colSource, dataRow[colSource]);
        }

        _indent--;

        RowClose();

        _rowCount++;
    }

    /// <inheritdoc />
    public override void Close(bool bSuccessful)
    {
        if (_textStorage == null)
            return;

        // The closing bracket is written before the optional extra line, so that line ends the
        // file.
        OutputClose();

        if (bSuccessful && _adaptor.Configuration.AppendExtraLine)
            _textStorage.Output.WriteLine();

        Sink_Close(bSuccessful);
    }

    private void OutputOpen()
    {
        if (_createRootObject)
        {
            _textStorage!.Output.WriteLine("[");
            _indent++;
        }
    }

    private void OutputClose()
    {
        if (_createRootObject)
        {
            _indent--;
            _textStorage!.Output.WriteLine();
            _textStorage.Output.Write("]");
        }
    }

    private void RowOpen()
    {
        // No separator before the first object. Later objects get a comma only inside a root
        // array, and then a line break.
        if (_rowCount > 0)
        {
            if (_createRootObject)
                _textStorage!.Output.Write(",");
            _textStorage!.Output.WriteLine();
        }

        _textStorage!.Output.Write(new string('\t', _indent));
        _textStorage.Output.Write("{");
        if (!_compactFormat)
            _textStorage.Output.WriteLine();
    }

    private void CellOutput(int intColumn, Column colSource, object objValue)
    {
        // Any conversion result other than None writes the value as JSON null instead of failing
        // the row.
        if (colSource.TryConvertType(objValue, out object? objOutputValue) != ConversionResult.None)
            objOutputValue = null;

        // Add separator and line break if this isn't the first cell:

        if (intColumn > 0)
        {
            _textStorage!.Output.Write(",");

            // Compact output with columns a and b gives {a: value, b: value} on one line, with
            // each key written through WriteString.
            if (_compactFormat)
                _textStorage!.Output.Write(" ");
            else
                _textStorage!.Output.WriteLine();
        }

        if (!_compactFormat)
            _textStorage!.Output.Write(new string('\t', _indent));

        FormatterHelper.WriteString(_textStorage!.Output, colSource.Name, _outputOptions);

        _textStorage.Output.Write(": ");

        // Serialize field value as JSON:

        FormatterHelper.Write(_textStorage.Output, _metaCache[colSource.SystemType], objOutputValue, _outputOptions);
    }

    private void RowClose()
    {
        // In non-compact output the closing brace goes on its own line at the object's indent.
        if (!_compactFormat)
        {
            _textStorage!.Output.WriteLine();
            _textStorage.Output.Write(new string('\t', _indent));
        }
        _textStorage!.Output.Write("}");
    }

    private void Sink_Open()
    {
        System.Text.Encoding encCreate;

        if (_textStorage == null)
        {
            encCreate = _adaptor.Configuration.CreateEncoding(true);

            _textStorage = _adaptor.Container.CreateWriter(encCreate, _adaptor.Configuration.LineSeperator, _adaptor.Configuration.Compressed, ValueBag);
        }

        _textStorage.OutputOpen();
    }

    private void Sink_Close(bool bSuccessful)
    {
        if (_textStorage == null)
            return;
        _textStorage.OutputClose(bSuccessful);
        _textStorage = null;
    }
}
