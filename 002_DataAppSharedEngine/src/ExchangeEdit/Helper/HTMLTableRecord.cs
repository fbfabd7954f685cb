/*
 * Renders one row of an ICellSource as a two-column HTML table. Each source column becomes a table
 * row holding the HTML-encoded column name in a Label cell and the record's value beside it. When
 * FullPage is set, the output is wrapped in HTMLElements' page open and close tags; otherwise the
 * style block and table form a fragment. FontName and FontSize feed the style block. One builder
 * is shared across calls, so calls on the same instance must not overlap.
 */
using System;
using System.Net;
using System.Text;
using WelmeLio.Core.Text.TokenParser.Specialised;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    public class HTMLTableRecord
    {
        private readonly StringBuilder _bufferOut;
        private bool _fullPage;
        private string _fontName = "Calibri";
        private double _fontSize = 11;
        private readonly LinkProcessor _linkProcessor =
            new LinkProcessor("<br/>");

        public HTMLTableRecord(bool bFullPage)
        {
            _bufferOut = new StringBuilder();
            _fullPage = bFullPage;
        }

        public string FontName
        {
            get { return _fontName; }
            set { _fontName = value; }
        }

        public double FontSize
        {
            get { return _fontSize; }
            set { _fontSize = value; }
        }

        public bool FullPage
        {
            get =>_fullPage;
            set => _fullPage = value;
        }

        /// <summary>
        /// Format a single row from the store
        /// </summary>
        public string FormatRecord(ICellSource dsSource, int nRecordNumber)
        {
            string strColumn = String.Empty;

            if (_fullPage)
            {
                _bufferOut.Append(HTMLElements.GetPageOpen());
            }
            // The style block is written even for a fragment. Passing false means it carries the
            // .Label rule rather than the row and alignment classes.
            _bufferOut.Append(HTMLElements.GetPageStyle(_fontName, _fontSize, false));

            _bufferOut.AppendLine(@"<table>");
            // Clamps the record number into range, for example -3 becomes 0 and 99 with 10 rows
            // becomes 9. With no rows at all the index becomes -1 and each value is left empty.
            nRecordNumber = Math.Max(nRecordNumber, 0);
            nRecordNumber = Math.Min(nRecordNumber, (dsSource.Rows.Count - 1));
            // Individual record format
            for (int nColumn = 0; nColumn < dsSource.Columns.Count; nColumn++)
            {
                var column = dsSource.Columns[nColumn];
                _bufferOut.AppendLine(@"<tr>");
                _bufferOut.Append(@"<td class=""Label"">");
                // Column names are HTML-encoded plain text. Only the values pass through the link
                // processor.
                _bufferOut.Append(WebUtility.HtmlEncode(column.Name));
                _bufferOut.AppendLine(@"</td>");
                _bufferOut.Append(@"<td>");
                // An index of -1, which only happens with an empty source, gives null here and so
                // an empty cell.
                strColumn = nRecordNumber >= 0 ? dsSource.Rows[nRecordNumber][column] : null;
                if (strColumn != null)
                {
                    // Encoding runs before link processing. Characters such as < and & in the cell
                    // text are escaped, while markup added by LinkProcessor is not.
                    strColumn = _linkProcessor.ProcessString(WebUtility.HtmlEncode(strColumn));
                }
                else
                {
                    strColumn = String.Empty;
                }

                _bufferOut.Append(strColumn);
                _bufferOut.AppendLine(@"</td>");
                _bufferOut.AppendLine(@"</tr>");
            }
            _bufferOut.AppendLine(@"</table>");
            if (_fullPage)
            {
                _bufferOut.Append(HTMLElements.GetPageClose());
            }

            string strOut = _bufferOut.ToString();
            // The builder is cleared after the copy is taken, so each call returns only its own
            // record.
            _bufferOut.Length = 0;
            return strOut;
        }
    }
}
