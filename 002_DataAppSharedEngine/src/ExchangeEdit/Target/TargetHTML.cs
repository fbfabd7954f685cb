/*
 * Writes source rows as an HTML table into a text writer that the adaptor's container creates.
 * Open creates or reuses the writer, optionally writes the page opening and style blocks, starts
 * the table and, if configured, a header row of column names. WriteRow then adds one table row per
 * data row, and Close ends the table and the page before closing the writer. Calls must run in the
 * order Open, any number of WriteRow, then Close, because the row and cell helpers use the writer
 * that Open sets up.
 */
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TokenParser.Specialised;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Net;

namespace DataApp.Shared.Engine.ExchangeEdit.Target;

public class TargetHTML : TargetBase
{
    private readonly AdaptorHTMLTable _adaptor;

    /// <summary>
    /// Set by Sink_Open and cleared by Sink_Close, so it is non-null only between Open and Close.
    /// </summary>
    private IWriterText? _textStorage;
    /// <summary>
    /// Count of data rows written since the last Open; RowOpen uses its parity to alternate the row
    /// class.
    /// </summary>
    private int _rowNumber;
    private readonly LinkProcessor _linkProcessor = new LinkProcessor("<br/>");

    public IWriterText? Storage => _textStorage;

    public TargetHTML(AdaptorHTMLTable adaptor, NameValueBagObject valueBag)
        : base(valueBag)
    {
        _adaptor = adaptor;
    }

    public override void Open(IColumnCollection sourceSchema)
    {
        // Restarting at zero means the first data row of every output gets the "RO" class.
        _rowNumber = 0;

        this.Sink_Open();

        if (_adaptor.Configuration.IncludeDocument == true)
        {
            _textStorage!.Output.WriteLine(HTMLElements.GetPageOpen());
        }

        if (_adaptor.Configuration.IncludeStyle == true)
        {
            _textStorage!.Output.WriteLine(HTMLElements.GetPageStyle(_adaptor.Configuration.FontName, _adaptor.Configuration.FontSize, true));
        }

        // The table opens whether or not the page wrapper is included, so the output can also be a
        // bare table fragment.
        _textStorage!.Output.WriteLine("<table>");

        if (_adaptor.Configuration.HasHeader == true)
        {
            this.ColumnsOpen();
            // Header cells follow schema order, which matches the cell order WriteRow uses for
            // data rows.
            for (int c = 0; c < sourceSchema.Count; c++)
            {
                Column colSource       = sourceSchema[c];
                this.ColumnOutput(c, colSource);
            }
            this.ColumnsClose();
        }
    }

    public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
    {
        this.RowOpen();
        for (int c = 0; c < sourceSchema.Count; c++)
        {
            Column colSource  = sourceSchema[c];
            this.CellOutput(c, colSource, dataRow[colSource]);
        }
        this.RowClose();
    }

    public override void Close(bool bSuccessful)
    {
        // Null here means Open never ran or Close already ran, so a repeated Close writes nothing
        // and does not close the writer again.
        if (_textStorage == null)
        {
            return;
        }

        _textStorage.Output.WriteLine("</table>");

        if (_adaptor.Configuration.IncludeDocument == true)
        {
            _textStorage!.Output.WriteLine(HTMLElements.GetPageClose());
        }

        this.Sink_Close(bSuccessful);
    }

    private void ColumnsOpen()
    {
        _textStorage!.Output.WriteLine("<tr>");
    }

    private void ColumnOutput(int intColumn, Column colSource)
    {
        _textStorage!.Output.Write("<th");
        if (_adaptor.Configuration.IncludeStyle == true)
        {
            _textStorage.Output.Write(" ");
            _textStorage.Output.Write(HTMLElements.Format_Alignment(HAlignment.Centre, _adaptor.Configuration.WrapText));
        }
        _textStorage.Output.Write(">");
        // Column names are HTML-encoded straight into the writer, so a name such as "a<b" appears
        // as "a&lt;b".
        WebUtility.HtmlEncode(colSource.Name, _textStorage.Output);
        _textStorage.Output.WriteLine("</th>");
    }

    private void ColumnsClose()
    {
        _textStorage!.Output.WriteLine("</tr>");
    }

    private void RowOpen()
    {
        _textStorage!.Output.Write("<tr");
        if (_adaptor.Configuration.IncludeStyle == true)
        {
            _textStorage.Output.Write(" class=\"");
            // Row 0 gets "RO", row 1 "RE", row 2 "RO" again, and so on.
            _textStorage.Output.Write((_rowNumber % 2 == 0) ? "RO" : "RE");
            _textStorage.Output.Write("\"");
        }
        _textStorage.Output.WriteLine(">");
        // Incremented even without styles, so the alternation stays aligned with the row count.
        _rowNumber++;
    }

    private void CellOutput(int intColumn, Column colSource, string strData)
    {
        HAlignment alignment = HAlignment.Centre; //Default to centred

        // Null is turned into an empty string so the encoder and link processor always receive a
        // string.
        strData = string.IsNullOrEmpty(strData) ? string.Empty : strData;

        // Encode the data so it's safe
        strData = WebUtility.HtmlEncode(strData);

        // Encoding runs before link processing, so markup added by the processor is not escaped,
        // while markup in the data itself is.
        if (colSource.ColumnType == TextType.String)
        {
            // Change any links into HTML links
            strData = _linkProcessor.ProcessString(strData);
        }
        else
        {
            // All non-string column types share right alignment, while strings keep the centred
            // default.
            alignment = HAlignment.Right; //Right justify numbers, dates..
        }

        _textStorage!.Output.Write("<td");
        if (_adaptor.Configuration.IncludeStyle == true)
        {
            _textStorage.Output.Write(" ");
            _textStorage.Output.Write(HTMLElements.Format_Alignment(alignment, _adaptor.Configuration.WrapText));
        }
        _textStorage.Output.Write(">");
        _textStorage.Output.Write(strData);
        _textStorage.Output.WriteLine("</td>");
    }

    private void CellError(int intColumn, Column colSource, Exception expError)
    {
        _textStorage!.Output.Write("<td>");
        _textStorage.Output.Write("#Error: [" + expError.Message + "]#");
        _textStorage.Output.WriteLine("</td>");
    }

    private void RowClose()
    {
        _textStorage!.Output.WriteLine("</tr>");
    }

    private void Sink_Open()
    {
        if (_textStorage == null)
        {
            // A writer is built only when none exists, so after Sink_Close the next Open creates a
            // fresh one with the current configuration.
            var encoding = _adaptor.Configuration.CreateEncoding(true);

            _textStorage = _adaptor.Container.CreateWriter(
                                                encoding,
                                                _adaptor.Configuration.LineSeperator,
                                                _adaptor.Configuration.Compressed,
                                                this.ValueBag);
        }

        _textStorage.OutputOpen();
    }

    private void Sink_Close(bool bSuccessful)
    {
        if (_textStorage == null)
        {
            return;
        }

        _textStorage.OutputClose(bSuccessful);
        // Clearing the field makes later Close calls return early and lets the next Open create a
        // new writer.
        _textStorage = null;
    }

    public enum CellFormat
    {
        HtmlEncoded,
        DirectText
    }
}
