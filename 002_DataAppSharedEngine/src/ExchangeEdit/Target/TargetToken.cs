/*
 * Writes rows in a token format set by the configuration. Each record is wrapped in record open
 * and close strings and joined to the next by a record separator. Each cell is wrapped in field
 * open and close strings and joined by a field separator, and each separator can be followed by a
 * line break. Open creates or reuses the writer, loads the tokens, then writes the header as the
 * first record when enabled. _rowCount counts that header, so the record separator appears between
 * it and the first data row. Close adds an optional final line on success and releases the writer.
 */
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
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

public class TargetToken : TargetBase
{
    private readonly AdaptorToken _adaptor;
    private IWriterText? _textStorage;
    private int _rowCount;
    /// <summary>
    /// Whether a line break follows the record or field separator. The break is written even when
    /// the separator string is empty, so a line break alone can separate records or fields.
    /// </summary>
    private bool _recordSeparateNewLine;
    private bool _fieldSeparateNewLine;

    private string _strRecordOpen = string.Empty;
    private string _strRecordClose = string.Empty;
    private string _strRecordSeparate = string.Empty;
    private string _strFieldOpen = string.Empty;
    private string _strFieldClose = string.Empty;
    private string _strFieldSeparate = string.Empty;


    // Methods

    public TargetToken(AdaptorToken targetDescriptor, NameValueBagObject valueBag) : base(valueBag)
    {
        _adaptor = targetDescriptor;
    }

    public IWriterText? Storage => _textStorage;

    public override void Open(IColumnCollection sourceSchema)
    {
        bool bWithHeader;
        int intColumn;
        Column colSource;

        bWithHeader = _adaptor.Configuration.HasHeader;

        _rowCount = 0;
        Sink_Open();
        Output_Initialise();

        if (bWithHeader)
        {
            intColumn = 0;

            if (!string.IsNullOrEmpty(_strRecordOpen))
                _textStorage!.Output.Write(_strRecordOpen);

            for (; intColumn < sourceSchema.Count; intColumn++)
            {
                colSource = sourceSchema[intColumn];

                if (intColumn > 0)
                {
                    if (!string.IsNullOrEmpty(_strFieldSeparate))
                        _textStorage!.Output.Write(_strFieldSeparate);

                    if (_fieldSeparateNewLine)
                        _textStorage!.Output.WriteLine();
                }

                Output_Cell(colSource.Name);
            }

            if (!string.IsNullOrEmpty(_strRecordClose))
                _textStorage!.Output.Write(_strRecordClose);

            // Counting the header means the first WriteRow is preceded by the record separator.
            _rowCount++;
        }
    }

    public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
    {
        {
            int intColumn = 0;

            // For example, a RecordSeparate of a comma with a line break gives row one, a comma, a
            // break, then row two. Nothing follows the last record.
            if (_rowCount > 0)
            {
                if (!string.IsNullOrEmpty(_strRecordSeparate))
                    _textStorage!.Output.Write(_strRecordSeparate);

                if (_recordSeparateNewLine)
                    _textStorage!.Output.WriteLine();
            }

            if (!string.IsNullOrEmpty(_strRecordOpen))
                _textStorage!.Output.Write(_strRecordOpen);

            for (; intColumn < sourceSchema.Count; intColumn++)
            {
                Column colSource = sourceSchema[intColumn];

                if (intColumn > 0)
                {
                    if (!string.IsNullOrEmpty(_strFieldSeparate))
                        _textStorage!.Output.Write(_strFieldSeparate);

                    if (_fieldSeparateNewLine)
                        _textStorage!.Output.WriteLine();
                }

                string? strValue = dataRow[colSource];

                Output_Cell(strValue);
            }

            if (!string.IsNullOrEmpty(_strRecordClose))
                _textStorage!.Output.Write(_strRecordClose);

            _rowCount++;
        }
    }

    public override void Close(bool bSuccessful)
    {
        if (_textStorage == null)
            return;

        // The extra line is only added on success.
        if (bSuccessful && _adaptor.Configuration.AppendExtraLine)
            _textStorage.Output.WriteLine();

        Sink_Close(bSuccessful);
    }

    private void Output_Initialise()
    {
        _strRecordOpen = _adaptor.Configuration.Tokens.RecordOpen;
        _strRecordClose = _adaptor.Configuration.Tokens.RecordClose;
        _strRecordSeparate = _adaptor.Configuration.Tokens.RecordSeparate;
        _recordSeparateNewLine = _adaptor.Configuration.Tokens.RecordSeparateNewLine;

        _strFieldOpen = _adaptor.Configuration.Tokens.FieldOpen;
        _strFieldClose = _adaptor.Configuration.Tokens.FieldClose;
        _strFieldSeparate = _adaptor.Configuration.Tokens.FieldSeparate;
        _fieldSeparateNewLine = _adaptor.Configuration.Tokens.FieldSeparateNewLine;

        // Unpaired open or close tokens are mirrored. A RecordOpen of | with an empty RecordClose
        // writes | on both sides of each record, while both empty leaves records unwrapped.
        if (_strRecordOpen.Length > 0 && _strRecordClose.Length == 0)
            _strRecordClose = _strRecordOpen;
        if (_strRecordOpen.Length == 0 && _strRecordClose.Length > 0)
            _strRecordOpen = _strRecordClose;
        if (_strFieldOpen.Length > 0 && _strFieldClose.Length == 0)
            _strFieldClose = _strFieldOpen;
        if (_strFieldOpen.Length == 0 && _strFieldClose.Length > 0)
            _strFieldOpen = _strFieldClose;
    }

    /// <summary>
    /// Every cell, including null or empty ones, is wrapped in the field tokens. Content is written
    /// exactly as given, with no formatting step.
    /// </summary>
    private void Output_Cell(string? strContent)
    {
        if (!string.IsNullOrEmpty(_strFieldOpen))
            _textStorage!.Output.Write(_strFieldOpen);

        if (!string.IsNullOrEmpty(strContent))
            _textStorage!.Output.Write(strContent);

        if (!string.IsNullOrEmpty(_strFieldClose))
            _textStorage!.Output.Write(_strFieldClose);
    }

    private void Sink_Open()
    {
        System.Text.Encoding encCreate;

        // An existing writer is reused and only reopened.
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
        // Cleared so a second Close returns early.
        _textStorage = null;
    }
}
