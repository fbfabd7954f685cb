/*
 * Writes rows as text in two forms: a Markdown pipe table and SQL statements. TargetMarkdown works
 * in two passes: PreviewStart and PreviewRow measure each column's width from the header text and
 * the values, then Open writes the header row and a dash row padded to those widths, and WriteRow
 * writes each data row the same way, so PreviewStart has to run before Open. TargetSQL finds an
 * optional key column in Open and writes each row as an INSERT, an UPDATE on that key, or an
 * sp_executesql call. Both create their writer on first Open and write the line break before each
 * row after the first.
 */
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Shared;
using DataApp.Shared.Engine.Helper;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Collections.Generic;
using System.Text;
using TextType = WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType;

namespace DataApp.Shared.Engine.ExchangeEdit.Target
{
    public class TargetMarkdown : TargetBase, ITargetPreview
    {
        public TargetMarkdown(AdaptorMarkdown targetDescriptor, NameValueBagObject valueBag)
            : base(valueBag)
        {
            _adaptor = targetDescriptor;
        }

        /// <summary>
        /// Null before Open and after Close.
        /// </summary>
        public IWriterText Storage
        {
            get
            {
                return _textStorage;
            }
        }

        /// <summary>
        /// Part of the callback mechanism. Called when schema is generated for the target
        /// </summary>
        /// <param name="sourceSchema"></param>
        public void PreviewStart(IColumnCollection sourceSchema)
        {
            // Calculate column widths
            _columnWidths = new Dictionary<UInt32, int>();
            // The width table was just replaced, so widths from an earlier preview are dropped and
            // the header text seeds each column's width.
            int maxCellWidth = _adaptor.Configuration.MaxCellWidth;

            // Initialize the column widths
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                Column colSource = (Column)sourceSchema[iIndex];

                // Without a header the placeholder name is measured, the same text Open writes, so
                // the column is at least wide enough for it.
                if (_adaptor.Configuration.HasHeader)
                {
                    Field_UpdateWidth(colSource.ID, colSource.Name, maxCellWidth);
                }
                else
                {
                    // The 00 format pads to two digits: the third column becomes Column 03, while
                    // a 123rd column becomes Column 123.
                    Field_UpdateWidth(colSource.ID, $"Column {iIndex + 1:00}", maxCellWidth);
                }
            }
        }

        /// <summary>
        /// Part of the callback mechanism. Called when a row is generated for the target
        /// </summary>
        /// <param name="sourceSchema"></param>
        /// <param name="dataRow"></param>
        public void PreviewRow(IColumnCollection sourceSchema, Row dataRow)
        {
            // Widths only grow: each value can widen its column up to the cap but never narrow it.
            int maxCellWidth = _adaptor.Configuration.MaxCellWidth;

            // Update the column widths
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                Column colSource = (Column)sourceSchema[iIndex];
                // A null or empty cell counts as width 0 and so leaves the width unchanged.
                Field_UpdateWidth(colSource.ID, dataRow[colSource], maxCellWidth);
            }
        }

        /// <summary>
        /// Part of the callback mechanism. Called when all rows are generated for the target
        /// </summary>
        /// <param name="sourceSchema"></param>
        public void PreviewEnd(IColumnCollection sourceSchema)
        {
        }

        /// <summary>
        /// Opens the text file for output and writes the header rows
        /// </summary>
        /// <param name="sourceSchema"></param>
        public override void Open(IColumnCollection sourceSchema)
        {
            // _rowCount only decides whether WriteRow starts with a line break; the two header
            // lines leave it at 2.
            _rowCount = 0;

            this.Culture = _adaptor.Configuration.ResolveCulture();
            // Creates the writer if needed and opens the output; nothing can be written before
            // this.
            this.Sink_Open();

            // Columns
            _textStorage.Output.Write(COLUMN_SEPERATOR);
            // Each cell is bounded by pipes; with widths 3 and 1 the header reads | abc | x |.
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                if (iIndex > 0)
                {
                    _textStorage.Output.Write(COLUMN_SEPERATOR);
                }

                Column colSource = (Column)sourceSchema[iIndex];

                if (_adaptor.Configuration.HasHeader)
                {
                    Field_WriteText(colSource, colSource.Name);
                }
                else
                {
                    Field_WriteText(colSource, $"Column {iIndex + 1:00}");
                }
            }
            _textStorage.Output.Write(COLUMN_SEPERATOR);
            _rowCount++;

            // Only the header line ends here; the dash line gets no line end because WriteRow
            // writes the break before each data row.
            _textStorage.Output.WriteLine();

            // Write header separator row
            _textStorage.Output.Write(COLUMN_SEPERATOR);
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                if (iIndex > 0)
                {
                    _textStorage.Output.Write(COLUMN_SEPERATOR);
                }

                Column colSource = (Column)sourceSchema[iIndex];

                // Dashes fill the column width plus 2, matching the space-padded cells; width 3
                // gives five dashes, so the example line is |-----|---|.
                Field_WriteHeader(colSource, HEADER_SEPERATOR);
            }
            _textStorage.Output.Write(COLUMN_SEPERATOR);
            _rowCount++;
        }



        /// <summary>
        /// Writes each row of text
        /// </summary>
        /// <param name="sourceSchema"></param>
        /// <param name="dataRow"></param>
        public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
        {
            // The line break comes before the row, so the output ends without one unless Close
            // adds it.
            if (_rowCount > 0)
            {
                _textStorage.Output.WriteLine();
            }

            // Row
            _textStorage.Output.Write(COLUMN_SEPERATOR);
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                if (iIndex > 0)
                {
                    _textStorage.Output.Write(COLUMN_SEPERATOR);
                }

                Column colSource = (Column)sourceSchema[iIndex];
                // Each value goes through the same padding and escaping as the header cells.
                Field_WriteText(colSource, dataRow[colSource]);
            }
            _textStorage.Output.Write(COLUMN_SEPERATOR);

            _rowCount++;
        }

        /// <summary>
        /// Closes the text file
        /// </summary>
        /// <param name="bSuccessful"></param>
        public override void Close(Boolean bSuccessful)
        {
            // Exit immediately if already closed
            if (_textStorage == null)
            {
                // A second Close, or one before Open, does nothing.
                return;
            }

            // The extra line is only added on success, and before the writer is closed.
            if (bSuccessful && _adaptor.Configuration.AppendExtraLine)
            {
                _textStorage.Output.WriteLine();
            }

            this.Sink_Close(bSuccessful);
        }

        #region Field Handling

        /// <summary>
        /// Raises the column's stored width to the value's length, capped at maxWidth when maxWidth
        /// is above 0; 0 means no cap. With cap 100, lengths 5, 250 and 8 leave width 100; with cap
        /// 0 the same values leave 250. Length counts raw characters, so a pipe counts as one.
        /// </summary>
        private void Field_UpdateWidth(UInt32 colID, String value, int maxWidth)
        {
            int iExistingWidth;
            int iValueLength = String.IsNullOrEmpty(value) ? 0 : value.Length;
            if (maxWidth > 0)
            {
                iValueLength = Math.Min(maxWidth, iValueLength);
            }
            if (_columnWidths.TryGetValue(colID, out iExistingWidth))
            {
                _columnWidths[colID] = Math.Max(iExistingWidth, iValueLength);
            }
            else
            {
                _columnWidths[colID] = iValueLength;
            }
        }

        /// <summary>
        /// A column never measured gets 0, so its cells are two spaces and its dash cell is two
        /// dashes.
        /// </summary>
        private int Field_GetWidth(UInt32 colID)
        {
            int iWidth;
            return _columnWidths.TryGetValue(colID, out iWidth) ? iWidth : 0;
        }

        private void Field_WriteHeader(Column colSource, char value)
        {
            int maximum = Field_GetWidth(colSource.ID) + 2;

            while (true)
            {
                _outputBuffer.Append(value);
                if (_outputBuffer.Length >= maximum)
                {
                    break;
                }
            }

            _textStorage.Output.Write(_outputBuffer.ToString());
            // The shared buffer is emptied so the next cell starts from nothing.
            _outputBuffer.Length = 0;
        }

        /// <summary>
        /// Writes one cell as a leading space, up to width visible characters of content, and
        /// trailing spaces, so each cell spans width plus 2 visible characters. Whitespace and
        /// control characters become one space and runs of them collapse; leading ones are dropped
        /// because the buffer already ends in the first space. With width 5, the value a, two
        /// spaces, b, pipe, c, tab, d gives space, a b&amp;#124;c, space: the cut falls after five
        /// visible characters.
        /// </summary>
        private void Field_WriteText(Column colSource, String objValue)
        {
            int iIndex = 0;

            int maximum = Field_GetWidth(colSource.ID);
            _outputBuffer.Append(' ');
            maximum++;

            if (!String.IsNullOrEmpty(objValue))
            {
                // Content is cut off once width characters of it are written; an escaped '|'
                // counts as the one character it stands for.
                while (iIndex < objValue.Length && _outputBuffer.Length < maximum)
                {
                    // Only the characters before the cut are examined; the rest of a long value is
                    // never read.
                    char charValue = objValue[iIndex];
                    switch (charValue)
                    {
                        case COLUMN_SEPERATOR:
                            // A literal '|' would end the cell, so it is written as an HTML
                            // entity, whose five extra characters take no width.
                            _outputBuffer.Append("&#124;");
                            maximum += 5;
                            break;
                        default:
                            if (!Char.IsControl(charValue) && !Char.IsWhiteSpace(charValue))
                            {
                                _outputBuffer.Append(charValue);
                            }
                            else if (_outputBuffer.Length > 0 && !_outputBuffer.EndsWith(' '))
                            {
                                _outputBuffer.Append(' ');
                            }
                            break;
                    }

                    iIndex++;
                }
            }

            // Output any missing space
            maximum++;

            // The second increment reserves the trailing space and the padding fills short
            // content: width 5 and the value ab give a space, ab and four spaces, seven characters
            // in all.
            while (_outputBuffer.Length < maximum)
            {
                _outputBuffer.Append(' ');
            }
            _textStorage.Output.Write(_outputBuffer.ToString());
            _outputBuffer.Length = 0;
        }

        #endregion

        #region Sink Methods

        /// <summary>
        /// The writer is created only when none exists, from the configuration's encoding made with
        /// true, its line separator and its compression setting, plus the shared value bag;
        /// OutputOpen is called on every Open.
        /// </summary>
        private void Sink_Open()
        {
            if (_textStorage == null)
            {
                Encoding text_outEncoding = _adaptor.Configuration.CreateEncoding(true);

                // Initialize the writer
                _textStorage = _adaptor.Container.CreateWriter(text_outEncoding
                    , _adaptor.Configuration.LineSeperator
                    , _adaptor.Configuration.Compressed
                    , this.ValueBag);
            }

            // Open structure to handle output
            _textStorage.OutputOpen();
        }

        private void Sink_Close(bool bSuccessful)
        {
            if (_textStorage == null)
            {
                return;
            }

            // The writer is dropped after closing, so a later Open builds a new one and a repeated
            // Close returns early.
            _textStorage.OutputClose(bSuccessful);
            _textStorage = null;
        }

        #endregion

        private readonly AdaptorMarkdown _adaptor;
        private IWriterText _textStorage;
        /// <summary>
        /// Lines written so far; only whether it is above zero is tested.
        /// </summary>
        private int _rowCount;
        /// <summary>
        /// Width per column ID, filled by the preview callbacks and read while writing; it is null
        /// until PreviewStart runs.
        /// </summary>
        private Dictionary<UInt32, int> _columnWidths;

        /// <summary>
        /// A pipe bounds every cell and, inside content, is written as its HTML entity.
        /// </summary>
        private const Char COLUMN_SEPERATOR = '|';
        private const Char HEADER_SEPERATOR = '-';

        /// <summary>
        /// One scratch builder reused by both cell writers, each of which empties it after writing.
        /// </summary>
        private readonly StringBuilder _outputBuffer = new StringBuilder();
    }

    /// <summary>
    /// Writes one SQL statement per row; statements are separated only by the line break written
    /// before each one after the first, with no terminator.
    /// </summary>
    public class TargetSQL : TargetBase
    {
        public TargetSQL(AdaptorSQL targetDescriptor, NameValueBagObject valueBag)
            : base(valueBag)
        {
            _adaptor = targetDescriptor;
        }

        public IWriterText Storage
        {
            get
            {
                return _textStorage;
            }
        }

        /// <summary>
        /// Opens the text file for output
        /// </summary>
        /// <param name="sourceSchema"></param>
        public override void Open(IColumnCollection sourceSchema)
        {
            _rowCount = 0;

            // The culture is used when parsing typed values for date, time and number columns.
            this.Culture = _adaptor.Configuration.ResolveCulture();
            // The key is found by ID in the source schema; when the key is null, UPDATE rows are
            // skipped.
            if (_adaptor.Configuration.KeyColumnID.HasValue)
            {
                _keyColumn = sourceSchema.FindID(_adaptor.Configuration.KeyColumnID.Value);
            }

            this.Sink_Open();
        }

        /// <summary>
        /// Writes each row of text
        /// </summary>
        /// <param name="sourceSchema"></param>
        /// <param name="dataRow"></param>
        public override void WriteRow(IColumnCollection sourceSchema, Row dataRow)
        {
            // _rowCount grows for every row, so every statement after the first starts on a new
            // line.
            if (_rowCount > 0)
            {
                _textStorage.Output.WriteLine();
            }

            // Output as per format
            switch (_adaptor.Configuration.OutputFormat)
            {
                case Constant.SQLOutputFormat.INSERT:

                    this.RowWrite_INSERT(sourceSchema, dataRow);

                    break;
                case Constant.SQLOutputFormat.UPDATE:

                    this.RowWrite_UPDATE(sourceSchema, dataRow);

                    break;
                case Constant.SQLOutputFormat.Parameterized:

                    this.RowWrite_Parameterized(sourceSchema, dataRow);

                    break;
            }

            _rowCount++;
        }

        /// <summary>
        /// Closes the text file
        /// </summary>
        /// <param name="bSuccessful"></param>
        public override void Close(Boolean bSuccessful)
        {
            // Exit immediately if already closed
            if (_textStorage == null)
            {
                return;
            }

            if (bSuccessful && _adaptor.Configuration.AppendExtraLine)
            {
                _textStorage.Output.WriteLine();
            }

            this.Sink_Close(bSuccessful);
        }

        private void OutputOpen_MERGE(IColumnCollection sourceSchema)
        {
        }

        /// <summary>
        /// Writes all columns in schema order, for example INSERT INTO [T] ([a], [b]) VALUES ('x',
        /// NULL) when b is empty.
        /// </summary>
        private void RowWrite_INSERT(IColumnCollection sourceSchema, Row dataRow)
        {
            int iIndex = 0;

            _textStorage.Output.Write("INSERT INTO ");
            this.Entity_Output(_adaptor.Configuration.TableName);

            _textStorage.Output.Write(" (");
            for (iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                Column colSource = (Column)sourceSchema[iIndex];

                if (iIndex > 0)
                {
                    _textStorage.Output.Write(", ");
                }

                this.Entity_Output(colSource.Name);
            }
            _textStorage.Output.Write(") VALUES (");
            for (iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                Column colSource = (Column)sourceSchema[iIndex];

                if (iIndex > 0)
                {
                    _textStorage.Output.Write(", ");
                }

                this.Field_Output(colSource, dataRow[colSource]);
            }
            _textStorage.Output.Write(")");
        }

        /// <summary>
        /// Sets every column except the key and matches on the key, for example UPDATE [T] SET
        /// [b]='y' WHERE ([a]='x'); with no key column the row writes nothing.
        /// </summary>
        private void RowWrite_UPDATE(IColumnCollection sourceSchema, Row dataRow)
        {
            if (_keyColumn == null)
            {
                return;
            }

            // iWriteAtIndex counts written assignments, so commas stay correct even when the key
            // is the first column and is skipped.
            int iIndex = 0, iWriteAtIndex = 0;

            _textStorage.Output.Write("UPDATE ");
            this.Entity_Output(_adaptor.Configuration.TableName);

            _textStorage.Output.Write(" SET ");
            for (iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                Column colSource = (Column)sourceSchema[iIndex];
                // Columns are compared by ID, not by name or position.
                if (_keyColumn.ID == colSource.ID)
                {
                    continue;
                }

                if (iWriteAtIndex > 0)
                {
                    _textStorage.Output.Write(", ");
                }

                this.Entity_Output(colSource.Name);
                _textStorage.Output.Write("=");

                this.Field_Output(colSource, dataRow[colSource]);

                iWriteAtIndex++;
            }

            _textStorage.Output.Write(" WHERE (");
            this.Entity_Output(_keyColumn.Name);
            _textStorage.Output.Write("=");

            this.Field_Output(_keyColumn, dataRow[_keyColumn]);
            _textStorage.Output.Write(")");
        }

        /// <summary>
        /// Writes the row as an INSERT whose values are parameters @p1..@pn of sp_executesql:
        /// EXEC sp_executesql N'INSERT INTO [T] ([a], [b]) VALUES (@p1, @p2)', N'@p1 nvarchar(max), @p2 nvarchar(max)', @p1 = 'x', @p2 = NULL
        /// </summary>
        private void RowWrite_Parameterized(IColumnCollection sourceSchema, Row dataRow)
        {
            StringBuilder statement = new StringBuilder("INSERT INTO ");
            StringBuilder parameters = new StringBuilder();

            statement.Append(this.Entity_Text(_adaptor.Configuration.TableName));
            statement.Append(" (");
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                Column colSource = (Column)sourceSchema[iIndex];
                if (iIndex > 0)
                {
                    statement.Append(", ");
                    parameters.Append(", ");
                }
                statement.Append(this.Entity_Text(colSource.Name));
                // Each declaration pairs @pN with its SQL type, numbered from 1 to match the
                // placeholders written below.
                parameters.Append("@p").Append(iIndex + 1).Append(' ').Append(this.Parameter_Type(colSource));
            }
            statement.Append(") VALUES (");
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                // Three columns give @p1, @p2, @p3.
                statement.Append(iIndex > 0 ? ", @p" : "@p").Append(iIndex + 1);
            }
            statement.Append(")");

            // The statement and the declaration list are written as N-prefixed text literals, so
            // quotes inside them, including ones in column names, are doubled by Field_WriteText.
            _textStorage.Output.Write("EXEC sp_executesql N");
            this.Field_WriteText(statement.ToString());
            _textStorage.Output.Write(", N");
            this.Field_WriteText(parameters.ToString());
            for (int iIndex = 0; iIndex < sourceSchema.Count; iIndex++)
            {
                Column colSource = (Column)sourceSchema[iIndex];
                _textStorage.Output.Write(", @p");
                _textStorage.Output.Write(iIndex + 1);
                _textStorage.Output.Write(" = ");
                // Values follow the same NULL, typed and text rules as in INSERT, and
                // Parameter_Type uses the same UseColumnTypes switch, so declared types and
                // literals agree.
                this.Field_Output(colSource, dataRow[colSource]);
            }
        }

        /// <summary>The SQL type of a value parameter: text unless column types are used.</summary>
        private String Parameter_Type(Column colSource)
        {
            // Time, Date, DateTime, Integer, Double and Boolean map to SQL types; all other types,
            // and every column when types are off, are nvarchar(max).
            if (!_adaptor.Configuration.UseColumnTypes)
            {
                return "nvarchar(max)";
            }
            switch (colSource.ColumnType)
            {
                case TextType.Time: return "time";
                case TextType.Date: return "date";
                case TextType.DateTime: return "datetime";
                case TextType.Integer: return "bigint";
                case TextType.Double: return "float";
                case TextType.Boolean: return "bit";
                default: return "nvarchar(max)";
            }
        }

        private void OutputClose_MERGE(IColumnCollection sourceSchema)
        {
        }

        private void Entity_Output(String entityName)
        {
            _textStorage.Output.Write(this.Entity_Text(entityName));
        }

        /// <summary>
        /// Builds a bracketed identifier: a closing bracket is doubled, tab, CR, LF and space
        /// collapse into one space, and other control characters are dropped. Order, tab, Line, a
        /// closing bracket and x become [Order Line]]x].
        /// </summary>
        private String Entity_Text(String entityName)
        {
            int iColumnIndex;

            for (iColumnIndex = 0; iColumnIndex < entityName.Length; iColumnIndex++)
            {
                Char charValue = entityName[iColumnIndex];
                bool bWriteChar;
                switch (charValue)
                {
                    // A closing bracket is doubled so it cannot end the bracketed identifier.
                    // Example: a]b is written as [a]]b].
                    case ']':
                        _outputBuffer.Append(']');
                        bWriteChar = true;
                        break;
                    case '\t':
                    case '\r':
                    case '\n':
                    case ' ':
                        charValue = ' ';
                        bWriteChar = !_outputBuffer.EndsWith(' ');
                        break;
                    default:
                        bWriteChar = !Char.IsControl(charValue);
                        break;
                }

                if (bWriteChar)
                {
                    _outputBuffer.Append(charValue);
                }
            }

            // The brackets go around the collected text, and the shared buffer is cleared for its
            // next use.
            String entityText = "[" + _outputBuffer.ToString() + "]";
            _outputBuffer.Length = 0;
            return entityText;
        }

        /// <summary>
        /// A null or empty value is NULL for every column type; with column types off, any other
        /// value becomes a quoted text literal.
        /// </summary>
        private void Field_Output(Column colSource, String objValue)
        {
            if (String.IsNullOrEmpty(objValue))
            {
                this.Field_WriteNULL();
                return;
            }
            if (!_adaptor.Configuration.UseColumnTypes)
            {
                this.Field_WriteText(objValue);
                return;
            }

            // Output according to column type
            switch (colSource.ColumnType)
            {
                case TextType.Time:

                    // Date and time values are parsed with the target's culture and rewritten in a
                    // fixed format, whatever format they were read in.
                    this.Field_WriteDateTime(colSource.ColumnType, objValue, "HH:mm:ss");
                    break;
                case TextType.Date:

                    this.Field_WriteDateTime(colSource.ColumnType, objValue, "yyyy-MM-dd");
                    break;
                case TextType.DateTime:

                    this.Field_WriteDateTime(colSource.ColumnType, objValue, "yyyy-MM-dd HH:mm:ss");
                    break;
                case TextType.Integer:
                case TextType.Double:

                    // Integer and Double share one path; the parsed value is written unquoted.
                    this.Field_WriteNumber(colSource.ColumnType, objValue);
                    break;
                case TextType.Boolean:

                    this.Field_WriteBoolean(objValue);
                    break;
                default:

                    this.Field_WriteText(objValue);
                    break;
            }
        }

        private void Field_WriteNULL()
        {
            _textStorage.Output.Write("NULL");
        }

        /// <summary>
        /// Writes 1 only for true in any letter case; any other text, such as yes or 1, writes 0.
        /// </summary>
        private void Field_WriteBoolean(String objValue)
        {
            _textStorage.Output.Write(String.Equals(objValue, "true", StringComparison.CurrentCultureIgnoreCase) ? 1 : 0);
        }

        private void Field_WriteDateTime(TextType textType, String objValue, String format)
        {
            // The value is quoted only after it parses; one that does not parse writes nothing.
            if (ColumnExtensions.TryParseValue(textType, this.Culture, objValue, out Object objConverted))
            {
                DateTime valueDateTime = (DateTime)objConverted;
                _textStorage.Output.Write('\'');
                // SQL literals are culture-invariant, whatever the thread's culture.
                _textStorage.Output.Write(valueDateTime.ToString(format, System.Globalization.CultureInfo.InvariantCulture));
                _textStorage.Output.Write('\'');
            }
        }

        private void Field_WriteNumber(TextType textType, String objValue)
        {
            if (ColumnExtensions.TryParseValue(textType, this.Culture, objValue, out Object objConverted))
            {
                // If the value does not parse for the culture, nothing at all is written; SQL
                // literals are culture-invariant.
                _textStorage.Output.Write(Convert.ToString(objConverted, System.Globalization.CultureInfo.InvariantCulture));
            }
        }

        /// <summary>
        /// Writes a single-quoted literal: a quote is doubled, other control characters are
        /// dropped, and tab, LF and CR are moved outside the quotes as CHAR pieces joined with a
        /// plus sign. For example, a, quote, b, LF, c becomes 'a''b' + CHAR(10) + 'c'.
        /// </summary>
        private void Field_WriteText(String objValue)
        {
            int iIndex = 0;
            Char charValue;
            // The zero character means nothing is pending; a real zero character in the text is a
            // control character and is dropped, so it never takes that role.
            char charExtended = default;

            _outputBuffer.Append('\'');
            for (iIndex = 0; iIndex < objValue.Length; iIndex++)
            {
                charValue = objValue[iIndex];
                bool bWriteChar;
                switch (charValue)
                {
                    case '\'':

                        _outputBuffer.Append('\'');
                        bWriteChar = true;
                        break;

                    case '\t':
                    case '\n':
                    case '\r':

                        charExtended = charValue;
                        bWriteChar = false;
                        break;

                    default:

                        bWriteChar = !Char.IsControl(charValue);
                        break;
                }

                if (bWriteChar)
                {
                    // A pending special character is written just before the next kept character,
                    // closing and reopening the quotes around it.
                    if (charExtended != default)
	                {
                        _outputBuffer.Append("' + CHAR(");
                        _outputBuffer.Append((int)charExtended);
                        _outputBuffer.Append(") + '");
                        charExtended = default;
                    }
                    _outputBuffer.Append(charValue);
                }
            }

            // When the text ends with such a character, the literal ends with its CHAR piece and
            // needs no closing quote: x followed by LF gives 'x' + CHAR(10).
            if (charExtended != default)
            {
                _outputBuffer.Append("' + CHAR(");
                _outputBuffer.Append((int)charExtended);
                _outputBuffer.Append(")");
                charExtended = default;
            }
            else
            {
                _outputBuffer.Append('\'');
            }

            _textStorage.Output.Write(_outputBuffer.ToString());
            _outputBuffer.Length = 0;
        }

        #region Sink Methods

        /// <summary>
        /// The same writer setup as the Markdown target: created once, then opened on every Open.
        /// </summary>
        private void Sink_Open()
        {
            if (_textStorage == null)
            {
                Encoding text_outEncoding = _adaptor.Configuration.CreateEncoding(true);

                // Initialize the writer
                _textStorage = _adaptor.Container.CreateWriter(text_outEncoding
                    , _adaptor.Configuration.LineSeperator
                    , _adaptor.Configuration.Compressed
                    , this.ValueBag);
            }

            // Open structure to handle output
            _textStorage.OutputOpen();
        }

        private void Sink_Close(bool bSuccessful)
        {
            if (_textStorage == null)
            {
                return;
            }

            // The writer is dropped after closing, so a repeated Close returns early and a later
            // Open builds a new one.
            _textStorage.OutputClose(bSuccessful);
            _textStorage = null;
        }

        #endregion

        private readonly AdaptorSQL _adaptor;
        private IWriterText _textStorage;
        private int _rowCount;
        /// <summary>
        /// Set in Open from the configured key ID; null means UPDATE rows are skipped.
        /// </summary>
        private Column _keyColumn;

        /// <summary>
        /// One scratch builder shared by Entity_Text and Field_WriteText, each of which clears it
        /// before returning.
        /// </summary>
        private readonly StringBuilder _outputBuffer = new StringBuilder();
    }
}
