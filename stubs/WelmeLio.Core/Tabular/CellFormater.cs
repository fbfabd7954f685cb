// Stand-in for the vendor framework WelmeLio.Core (not available): prepares a cell's text for
// delimited output.
using System.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Shared;

namespace WelmeLio.Core.TextTable.TabularFormat
{
    public class CellFormater
    {
        private readonly DelimeterSet _delimiters;
        private readonly string _cellBreak;

        public CellFormater(DelimeterSet delimiters)
            : this(delimiters, LineBreak.Format.CRLF)
        {
        }

        /// <summary>Line breaks inside a cell are written as <paramref name="cellBreak"/>.</summary>
        public CellFormater(DelimeterSet delimiters, LineBreak.Format cellBreak)
        {
            _delimiters = delimiters;
            _cellBreak = cellBreak.FormatToString();
        }

        /// <summary>
        /// The cell text with its line breaks in the cell style and each close character escaped
        /// (doubled, or after the escape character). <paramref name="surround"/> tells whether the
        /// text holds a separator, open or close character or a line break, and so must be written
        /// between the open and close characters.
        /// </summary>
        public string ProcessString(string text, out bool surround)
        {
            surround = false;
            if (string.IsNullOrEmpty(text))
                return text;
            char? open = _delimiters.FieldOpen, close = _delimiters.FieldClose ?? _delimiters.FieldOpen;
            char? separator = _delimiters.FieldSeparate, escape = _delimiters.EscapeCharacter;
            var result = new StringBuilder(text.Length + 8);
            for (int index = 0; index < text.Length; index++)
            {
                char value = text[index];
                if (value == '\r' || value == '\n')
                {
                    if (value == '\r' && index + 1 < text.Length && text[index + 1] == '\n')
                        index++;
                    result.Append(_cellBreak);
                    surround = true;
                    continue;
                }
                if (value == separator || value == open)
                    surround = true;
                if (value == close || (escape.HasValue && value == escape))
                {
                    surround = true;
                    if (close.HasValue)
                        result.Append(escape ?? close.Value);
                }
                result.Append(value);
            }
            return result.ToString();
        }
    }
}
