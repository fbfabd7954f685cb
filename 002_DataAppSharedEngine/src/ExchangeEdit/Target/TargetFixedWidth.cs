/*
 * Writes rows as fixed-width text. Each cell is squeezed, cut and padded to a width measured
 * earlier by the preview methods. Optional row open and close markers, column separators and a
 * header row of column names are added. PreviewStart and then PreviewRow for each row must run
 * before Open and WriteRow, since column widths come only from that pass. A column whose recorded
 * width is zero writes no text. Open creates the writer on first use and opens output. WriteRow
 * puts a line break before every row but the first. Close optionally adds a final line break, then
 * closes and drops the writer.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;

using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    public class TargetFixedWidth : TargetBase, ITargetPreview
    {
        private readonly AdaptorFixedWidth _adaptor;
        private readonly StringBuilder _outputBuffer = new StringBuilder();

        private IWriterText _textStorage = null;
        private int _rowCount = 0;
        /// <summary>
        /// Widest cell seen per column ID, capped at MaxCellWidth when that is positive. Each
        /// PreviewStart starts a fresh table.
        /// </summary>
        Dictionary<uint, int> _columnWidths;

        public TargetFixedWidth(AdaptorFixedWidth targetDescriptor, NameValueBagObject valueBag)
            : base(valueBag)
        {
            _adaptor = targetDescriptor;
        }

        public IWriterText Storage { get { return _textStorage; } }

        /// <summary>
        /// Column names count toward widths only when a header will be written, so a long name
        /// widens its column.
        /// </summary>
        public void PreviewStart(IColumnCollection sourceSchema)
        {
            int iCount = 0;
            _columnWidths = new Dictionary<uint, int>();
            if (_adaptor.Configuration.HasHeader)
            {
                Column col;
                int maxWidth = _adaptor.Configuration.MaxCellWidth;
                for (; iCount < sourceSchema.Count; iCount++)
                {
                    col = sourceSchema[iCount];
                    this.Field_UpdateWidth(col.ID, col.Name, maxWidth);
                }
            }
        }
        /// <summary>
        /// A cell can only widen its column. For example, cells of length 3 then 5 leave the width
        /// at 5.
        /// </summary>
        public void PreviewRow(IColumnCollection sourceSchema, Row dataRow)
        {
            int iCount = 0;
            Column col;
            int maxWidth = _adaptor.Configuration.MaxCellWidth;
            for (; iCount < sourceSchema.Count; iCount++)
            {
                col = sourceSchema[iCount];
                this.Field_UpdateWidth(col.ID, dataRow[col], maxWidth);
            }
        }
        public void PreviewEnd(IColumnCollection sourceSchema)
        {
        }

        public override void Open(IColumnCollection sourceSchema)
        {
            // Reset so the first line written after Open gets no leading line break. A written
            // header counts as a row, so the first data row then starts on a new line.
            _rowCount = 0;
            this.Culture = _adaptor.Configuration.ResolveCulture();
            this.Sink_Open();

            if (_adaptor.Configuration.HasHeader)
            {
                int iCount = 0;

                if (string.IsNullOrEmpty(_adaptor.Configuration.RowOpen) == false)
                    _textStorage.Output.Write(_adaptor.Configuration.RowOpen);
                for (; iCount < sourceSchema.Count; iCount++)
                {
                    if (iCount > 0 && string.IsNullOrEmpty(_adaptor.Configuration.ColumnSeparate) == false)
                        _textStorage.Output.Write(_adaptor.Configuration.ColumnSeparate);

                    Column col = sourceSchema[iCount];
                    Field_WriteText(col, col.Name);
                }
                if (string.IsNullOrEmpty(_adaptor.Configuration.RowClose) == false)
                    _textStorage.Output.Write(_adaptor.Configuration.RowClose);
                _rowCount++;
            }
        }

        public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
        {
            // Line breaks go before rows, not after, so output ends without a newline unless
            // AppendExtraLine is set.
            if (_rowCount > 0)
            {
                _textStorage.Output.WriteLine();
            }
            int iCount = 0;

            if (string.IsNullOrEmpty(_adaptor.Configuration.RowOpen) == false)
                _textStorage.Output.Write(_adaptor.Configuration.RowOpen);
            for (; iCount < sourceSchema.Count; iCount++)
            {
                if (iCount > 0 && string.IsNullOrEmpty(_adaptor.Configuration.ColumnSeparate) == false)
                    _textStorage.Output.Write(_adaptor.Configuration.ColumnSeparate);

                Column col = sourceSchema[iCount];
                Field_WriteText(col, dataRow[col]);
            }
            if (string.IsNullOrEmpty(_adaptor.Configuration.RowClose) == false)
                _textStorage.Output.Write(_adaptor.Configuration.RowClose);
            _rowCount++;
        }

        public override void Close(bool bSuccessful)
        {
            // Nothing to close if no writer was created.
            if (_textStorage == null) return;

            if (bSuccessful == true)
            {
                // The extra line is written only on success.
                if (_adaptor.Configuration.AppendExtraLine == true)
                {
                    _textStorage.Output.WriteLine();
                }
            }
            Sink_Close(bSuccessful);
        }

        private void Field_UpdateWidth(uint colID, string value, int maxWidth)
        {
            int existingWidth;
            // A null or empty value measures 0. A maxWidth of zero or less means no cap. For
            // example, "abcdefgh" with maxWidth 5 measures 5.
            int width = string.IsNullOrEmpty(value) ? 0 : value.Length;
            if (maxWidth > 0)
                width = Math.Min(maxWidth, width);

            if (_columnWidths.TryGetValue(colID, out existingWidth) == true)
            {
                _columnWidths[colID] = Math.Max(existingWidth, width);
            }
            else
            {
                _columnWidths[colID] = width;
            }
        }
        private int Field_GetWidth(uint colID)
        {
            int width;
            if (_columnWidths.TryGetValue(colID, out width) == true)
                return width;
            return 0;
        }

        /// <summary>
        /// Copies characters into the shared buffer until it reaches the column width. Leading
        /// whitespace and control characters are dropped, and each later run of them becomes one
        /// space. The result is then padded with spaces. For example, width 6 and "  a\tb  c" give
        /// "a b c ". Longer text is cut at the width.
        /// </summary>
        private void Field_WriteText(Column colSource, string objValue)
        {
            int iCount = 0;
            char cValue;
            int columnWidth = Field_GetWidth(colSource.ID);

            // A zero width writes nothing, not even padding, though the caller still writes any
            // separator.
            if (columnWidth == 0)
                return;
            if (string.IsNullOrEmpty(objValue) == false)
            {
                for (iCount = 0; iCount < objValue.Length && _outputBuffer.Length < columnWidth; iCount++)
                {
                    cValue = objValue[iCount];
                    if (char.IsControl(cValue) || char.IsWhiteSpace(cValue))
                    {
                        if (_outputBuffer.Length > 0 && _outputBuffer.EndsWith(' ') == false)
                            _outputBuffer.Append(' ');
                    }
                    else
                    {
                        _outputBuffer.Append(cValue);
                    }
                }
            }

            // Pad to the column width
            while (_outputBuffer.Length < columnWidth)
            {
                _outputBuffer.Append(' ');
            }

            _textStorage.Output.Write(_outputBuffer.ToString());
            // Empties the buffer, since the copy loop measures the cell by buffer length and needs
            // it to start at zero.
            _outputBuffer.Length = 0;
        }

        private void Sink_Open()
        {
            // The writer is created once and reused across Open calls until Sink_Close drops it. A
            // Close followed by Open builds a new one.
            if (_textStorage == null)
            {
                Encoding encoding = _adaptor.Configuration.CreateEncoding(true);

                // Built from the configuration's encoding, line separator and compression flag,
                // plus the value bag.
                _textStorage = _adaptor.Container.CreateWriter(encoding, _adaptor.Configuration.LineSeperator, _adaptor.Configuration.Compressed, this.ValueBag);
            }
            _textStorage.OutputOpen();
        }
        private void Sink_Close(bool bSuccessful)
        {
            if (_textStorage == null)
                return;
            _textStorage.OutputClose(bSuccessful);
            // Dropping the reference makes a second Close do nothing and lets the next Open create
            // a new writer.
            _textStorage = null;
        }
    }
}
