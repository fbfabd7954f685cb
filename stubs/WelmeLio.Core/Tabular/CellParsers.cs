// Stand-in for the vendor framework WelmeLio.Core (not available): parsers that split text into
// records of cells (delimited, token-delimited, one line a cell).
using System.Collections.Generic;
using System.IO;
using System.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Direct;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;

namespace WelmeLio.Core.TextTable.TableReader.TabularParser.Interface
{
    public interface ICellParser
    {
        /// <summary>Reads the next record into <paramref name="cells"/>; false at the end of the text.</summary>
        bool ReadRecord(TextReader reader, List<string> cells);

        /// <summary>The line break that ended the last record, or null when it ended with the text.</summary>
        LineBreak.Format? RecordBreak { get; }

        /// <summary>The first line break seen inside a cell, or null.</summary>
        LineBreak.Format? CellBreak { get; }
    }
}

namespace WelmeLio.Core.TextTable.TableReader.TabularParser.Direct
{
    public abstract class CellParser : ICellParser
    {
        protected CellParser(int maxCellSize)
        {
            MaxCellSize = maxCellSize > 0 ? maxCellSize : int.MaxValue;
        }

        /// <summary>Longest cell kept, in characters; the rest of a longer cell is dropped.</summary>
        public int MaxCellSize { get; }

        public LineBreak.Format? RecordBreak { get; protected set; }

        public LineBreak.Format? CellBreak { get; protected set; }

        public abstract bool ReadRecord(TextReader reader, List<string> cells);

        /// <summary>Every cell of every record, in order.</summary>
        public IEnumerable<string> ProcessCells(TextReader reader)
        {
            var cells = new List<string>();
            while (ReadRecord(reader, cells))
                foreach (var cell in cells)
                    yield return cell;
        }

        protected void Append(StringBuilder cell, char value)
        {
            if (cell.Length < MaxCellSize)
                cell.Append(value);
        }

        protected void Append(StringBuilder cell, string value)
        {
            foreach (char current in value)
                Append(cell, current);
        }

        /// <summary>Reads a line break whose first character has just been read.</summary>
        protected static LineBreak.Format ReadBreak(TextReader reader, int first)
        {
            if (first == '\r')
            {
                if (reader.Peek() == '\n')
                {
                    reader.Read();
                    return LineBreak.Format.CRLF;
                }
                return LineBreak.Format.Return;
            }
            return LineBreak.Format.NewLine;
        }
    }

    /// <summary>Each line is a record of one cell.</summary>
    public class CellParserLine : CellParser
    {
        public CellParserLine() : base(0) { }

        public CellParserLine(int maxCellSize) : base(maxCellSize) { }

        public override bool ReadRecord(TextReader reader, List<string> cells)
        {
            cells.Clear();
            if (reader.Peek() < 0)
                return false;
            var cell = new StringBuilder();
            RecordBreak = null;
            int current;
            while ((current = reader.Read()) >= 0)
            {
                if (current == '\r' || current == '\n')
                {
                    RecordBreak = ReadBreak(reader, current);
                    break;
                }
                Append(cell, (char)current);
            }
            cells.Add(cell.ToString());
            return true;
        }
    }

    /// <summary>
    /// Delimited text: cells split by the separator character; a cell that starts with the open
    /// character runs to the close character and may hold separators and line breaks. Inside it a
    /// close character is written twice, or after the escape character when there is one.
    /// </summary>
    public class CellParserDelimited : CellParser
    {
        private readonly DelimeterSet _delimiters;

        public CellParserDelimited(DelimeterSet delimiters, int maxCellSize) : base(maxCellSize)
        {
            _delimiters = delimiters;
        }

        public override bool ReadRecord(TextReader reader, List<string> cells)
        {
            cells.Clear();
            if (reader.Peek() < 0)
                return false;
            char? separator = _delimiters.FieldSeparate;
            char? open = _delimiters.FieldOpen;
            char? close = _delimiters.FieldClose ?? _delimiters.FieldOpen;
            char? escape = _delimiters.EscapeCharacter;
            var cell = new StringBuilder();
            RecordBreak = null;
            bool quoted = false, wasQuoted = false;
            int current;
            while ((current = reader.Read()) >= 0)
            {
                char value = (char)current;
                if (quoted)
                {
                    if (escape.HasValue && value == escape.Value && escape != close && reader.Peek() >= 0)
                    {
                        Append(cell, (char)reader.Read());
                    }
                    else if (close.HasValue && value == close.Value)
                    {
                        if (reader.Peek() == close.Value && (!escape.HasValue || escape == close))
                        {
                            reader.Read();
                            Append(cell, value);
                        }
                        else
                        {
                            quoted = false;
                        }
                    }
                    else
                    {
                        if ((value == '\r' || value == '\n') && CellBreak == null)
                            CellBreak = value == '\n' ? LineBreak.Format.NewLine : reader.Peek() == '\n' ? LineBreak.Format.CRLF : LineBreak.Format.Return;
                        Append(cell, value);
                    }
                    continue;
                }
                if (separator.HasValue && value == separator.Value)
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                    wasQuoted = false;
                    continue;
                }
                if (value == '\r' || value == '\n')
                {
                    RecordBreak = ReadBreak(reader, value);
                    break;
                }
                if (open.HasValue && value == open.Value && cell.Length == 0 && !wasQuoted)
                {
                    quoted = true;
                    wasQuoted = true;
                    continue;
                }
                Append(cell, value);
            }
            cells.Add(cell.ToString());
            return true;
        }
    }

    /// <summary>
    /// Token-delimited text: optional record open and close tokens, fields split by a separator
    /// token (or a line break), records split by a separator token (or a line break); a field
    /// between the open and close tokens may hold the separators.
    /// </summary>
    public class CellParserToken : CellParser
    {
        private readonly TokenSet _tokens;

        public CellParserToken(TokenSet tokens, int maxCellSize) : base(maxCellSize)
        {
            _tokens = tokens;
        }

        public override bool ReadRecord(TextReader reader, List<string> cells)
        {
            cells.Clear();
            RecordBreak = null;
            // Skip what stands between records: line breaks and the record separator.
            while (true)
            {
                int peek = reader.Peek();
                if (peek < 0)
                    return false;
                if ((peek == '\r' || peek == '\n') && _tokens.RecordSeparateNewLine)
                {
                    reader.Read();
                    continue;
                }
                break;
            }
            string text = ReadUntilRecordEnd(reader);
            if (!string.IsNullOrEmpty(_tokens.RecordOpen) && text.StartsWith(_tokens.RecordOpen))
                text = text.Substring(_tokens.RecordOpen.Length);
            if (!string.IsNullOrEmpty(_tokens.RecordClose) && text.EndsWith(_tokens.RecordClose))
                text = text.Substring(0, text.Length - _tokens.RecordClose.Length);
            SplitFields(text, cells);
            return true;
        }

        private string ReadUntilRecordEnd(TextReader reader)
        {
            var text = new StringBuilder();
            string open = _tokens.FieldOpen ?? string.Empty, close = string.IsNullOrEmpty(_tokens.FieldClose) ? open : _tokens.FieldClose;
            string separator = _tokens.RecordSeparate ?? string.Empty;
            string recordClose = _tokens.RecordClose ?? string.Empty;
            bool quoted = false;
            int current;
            while ((current = reader.Read()) >= 0)
            {
                text.Append((char)current);
                if (open.Length > 0 && !quoted && EndsWith(text, open) && AtFieldStart(text, open.Length))
                {
                    quoted = true;
                    continue;
                }
                if (quoted)
                {
                    if (EndsWith(text, close) && text.Length > close.Length)
                        quoted = false;
                    continue;
                }
                if ((current == '\r' || current == '\n') && _tokens.RecordSeparateNewLine)
                {
                    text.Length--;
                    RecordBreak = ReadBreak(reader, current);
                    break;
                }
                if (separator.Length > 0 && EndsWith(text, separator))
                {
                    text.Length -= separator.Length;
                    break;
                }
                if (separator.Length == 0 && !_tokens.RecordSeparateNewLine && recordClose.Length > 0 && EndsWith(text, recordClose))
                    break;
            }
            return text.ToString();
        }

        private bool AtFieldStart(StringBuilder text, int tokenLength)
        {
            int start = text.Length - tokenLength;
            if (start == 0)
                return true;
            string before = text.ToString(0, start);
            if (!string.IsNullOrEmpty(_tokens.FieldSeparate) && before.EndsWith(_tokens.FieldSeparate))
                return true;
            if (!string.IsNullOrEmpty(_tokens.RecordOpen) && before == _tokens.RecordOpen)
                return true;
            return _tokens.FieldSeparateNewLine && (before.EndsWith("\n") || before.EndsWith("\r"));
        }

        private void SplitFields(string text, List<string> cells)
        {
            string open = _tokens.FieldOpen ?? string.Empty, close = string.IsNullOrEmpty(_tokens.FieldClose) ? open : _tokens.FieldClose;
            string separator = _tokens.FieldSeparate ?? string.Empty;
            var cell = new StringBuilder();
            int index = 0;
            bool fieldStart = true;
            while (index < text.Length)
            {
                if (fieldStart && open.Length > 0 && string.CompareOrdinal(text, index, open, 0, open.Length) == 0)
                {
                    index += open.Length;
                    int end = text.IndexOf(close, index, System.StringComparison.Ordinal);
                    while (end >= 0 && open == close && string.CompareOrdinal(text, end + close.Length, close, 0, close.Length) == 0)
                    {
                        Append(cell, text.Substring(index, end - index + close.Length));
                        index = end + 2 * close.Length;
                        end = text.IndexOf(close, index, System.StringComparison.Ordinal);
                    }
                    if (end < 0)
                        end = text.Length;
                    Append(cell, text.Substring(index, end - index));
                    index = System.Math.Min(text.Length, end + close.Length);
                    fieldStart = false;
                    continue;
                }
                if (separator.Length > 0 && string.CompareOrdinal(text, index, separator, 0, separator.Length) == 0)
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                    index += separator.Length;
                    fieldStart = true;
                    continue;
                }
                char value = text[index];
                if (_tokens.FieldSeparateNewLine && (value == '\r' || value == '\n'))
                {
                    cells.Add(cell.ToString());
                    cell.Clear();
                    index += value == '\r' && index + 1 < text.Length && text[index + 1] == '\n' ? 2 : 1;
                    fieldStart = true;
                    continue;
                }
                Append(cell, value);
                index++;
                fieldStart = false;
            }
            cells.Add(cell.ToString());
        }

        private static bool EndsWith(StringBuilder text, string value)
        {
            if (value.Length == 0 || text.Length < value.Length)
                return false;
            for (int index = 0; index < value.Length; index++)
                if (text[text.Length - value.Length + index] != value[index])
                    return false;
            return true;
        }
    }
}

namespace WelmeLio.Core.TextTable.TableReader.TabularParser.Helper
{
    public static class CellParserFactory
    {
        public static ICellParser FromTokenSet(DelimeterSet delimiters) => FromTokenSet(delimiters, 0);

        public static ICellParser FromTokenSet(DelimeterSet delimiters, int maxCellSize) => new CellParserDelimited(delimiters ?? DelimeterSet.CreateCSV(), maxCellSize);

        public static ICellParser FromTokenSet(TokenSet tokens) => new CellParserToken(tokens ?? TokenSet.CreateCSV(), 0);

        /// <summary>A configured cell size as the characters a parser keeps (0 or less: no limit).</summary>
        public static int ToMaxCellSizeChars(this int maxCellSize) => Text.Constant.ParserConstants.ToMaxCellSizeChars(maxCellSize);
    }
}
