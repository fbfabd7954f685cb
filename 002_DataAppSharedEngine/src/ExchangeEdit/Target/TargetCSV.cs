/*
 * Writes rows as delimited text. Open creates or reuses the writer, fixes the field open, close
 * and separator strings, and builds a CellFormater from the configured delimiters. It then writes
 * an optional encoding header line, any kept skipped lines and the header row. WriteRow writes a
 * line break before every row except the first, so the output has no trailing break unless Close
 * appends one on success. _rowCount includes the header row in that rule, and Close drops the
 * writer so a repeated Close returns early.
 */
using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.TabularFormat;
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Constant;

// System.Text.Encoding <> WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported

#nullable enable

#pragma warning disable IDE0130
#pragma warning disable CA1062

#nullable enable

namespace DataApp.Shared.Engine.ExchangeEdit.Target;

public class TargetCSV : TargetBase
{
    private readonly AdaptorCSV _adaptor;
    private IWriterText? _textStorage;
    private int _rowCount;
    private CellFormater? _fieldProcessor;
    /// <summary>
    /// Read once at construction, so later changes to the configuration's AlwaysSurround do not
    /// affect this instance.
    /// </summary>
    private readonly bool _bAlwaysSurround;
    private string _strFieldOpen = string.Empty;
    private string _strFieldClose = string.Empty;
    private string _strFieldSeparate = string.Empty;

    public TargetCSV(AdaptorCSV adaptor, NameValueBagObject valueBag) : base(valueBag)
    {
        _adaptor = adaptor;
        _bAlwaysSurround = _adaptor.Configuration.AlwaysSurround;
    }

    public IWriterText? Storage => _textStorage;
    public bool AlwaysSurround => _bAlwaysSurround;

    public override void Open(IColumnCollection sourceSchema)
    {
        bool bWithHeader;
        int intColumn;
        Column colSource;

        bWithHeader = _adaptor.Configuration.HasHeader;

        _rowCount = 0;
        Sink_Open();
        Output_Initialise();
        Output_ExtraLines();

        if (bWithHeader)
        {
            for (intColumn = 0; intColumn < sourceSchema.Count; intColumn++)
            {
                colSource = sourceSchema[intColumn];

                if (intColumn > 0)
                    _textStorage!.Output.Write(_strFieldSeparate);

                Output_Cell(colSource.Name);
            }

            // Counting the header makes the first WriteRow start on a new line after it.
            _rowCount++;
        }
    }

    public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
    {
        {
            string? strValue;

            int intColumn = 0;

            // With a header and two rows this gives a,b then a break, 1,2 then a break, and 3,4,
            // with no break after the last row.
            if (_rowCount > 0)
                _textStorage!.Output.WriteLine();

            for (; intColumn < sourceSchema.Count; intColumn++)
            {
                Column colSource = sourceSchema[intColumn];

                if (intColumn > 0)
                    _textStorage!.Output.Write(_strFieldSeparate);

                strValue = dataRow[colSource];

                Output_Cell(strValue);
            }

            _rowCount++;
        }
    }

    public override void Close(bool bSuccessful)
    {
        if (_textStorage == null)
            return;

        // The extra trailing line is only added on success.
        if (bSuccessful && _adaptor.Configuration.AppendExtraLine)
            _textStorage.Output.WriteLine();

        Sink_Close(bSuccessful);
    }

    private void Output_Initialise()
    {
        _strFieldOpen = _adaptor.Configuration.Delimeters.FieldOpenString;
        _strFieldClose = _adaptor.Configuration.Delimeters.FieldCloseString;
        _strFieldSeparate = _adaptor.Configuration.Delimeters.FieldSeparateString;

        // If only one of open and close is configured, the other copies it. For example, an open
        // of " with an empty close gives " on both sides.
        if (_strFieldOpen.Length > 0 && _strFieldClose.Length == 0)
            _strFieldClose = _strFieldOpen;
        if (_strFieldOpen.Length == 0 && _strFieldClose.Length > 0)
            _strFieldOpen = _strFieldClose;

        // The formatter receives the delimiters and the cell separator recorded from the source,
        // and decides for each value whether it needs surrounding.
        _fieldProcessor = new CellFormater(_adaptor.Configuration.Delimeters, _adaptor.Configuration.CellSeperator);
    }

    public void Output_ExtraLines()
    {
        // The encoding header is written as ASCII before anything else, and only when the option
        // is on and a header text was recorded.
        if (_adaptor.Configuration.UseEncodingHeader && !string.IsNullOrEmpty(_adaptor.Configuration.EncodingHeader))
        {
            _textStorage!.WriteASCII(_adaptor.Configuration.EncodingHeader);
            _textStorage.Output.WriteLine();
        }

        if (_adaptor.Configuration.KeepSkippedLines)
        {
            // Reads the value stored under LinesSkipped, such as the one SourceCSV sets, and
            // writes each line followed by a break. A missing value writes nothing.
            string[]? arSkippedLines = ValueBag.GetValue<string[]?>(ValueCode.LinesSkipped, null);
            if (arSkippedLines != null)
            {
                for (int intLine = 0; intLine < arSkippedLines.Length; intLine++)
                {
                    _textStorage!.Output.Write(arSkippedLines[intLine]);
                    _textStorage.Output.WriteLine();
                }
            }
        }
    }

    private void Output_Cell(string? strContent)
    {
        string? strCondent;
        bool bSurround;

        // ProcessString returns the text to write and whether it needs surrounding; AlwaysSurround
        // overrides a false answer.
        strCondent = _fieldProcessor!.ProcessString(strContent, out bSurround);

        if (_bAlwaysSurround)
            bSurround = true;

        if (bSurround)
            _textStorage!.Output.Write(_strFieldOpen);

        // Null or empty content writes only the surround strings, if any, so an empty surrounded
        // cell becomes open followed directly by close.
        if (!string.IsNullOrEmpty(strCondent))
            _textStorage!.Output.Write(strCondent);

        if (bSurround)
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
        // Clearing the writer makes a repeated Close return early.
        _textStorage = null;
    }
}
