// Stand-in for the vendor framework WelmeLio.Core (not available): finds the separator, quote and
// escape characters of delimited text from its first lines.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeLio.Core.TextTable.Shared;

namespace WelmeLio.Core.TextTable.Detect.Delimit
{
    public static class DelimitDetectorHelper
    {
        private const int SampleChars = 64 * 1024;
        private const int SampleRecords = 100;
        private static readonly char[] s_separators = { ',', '\t', ';', '|', ':' };
        private static readonly char[] s_quotes = { '"', '\'' };

        /// <summary>
        /// Reads up to 64K characters. The quote is a '"' or '\'' that opens and closes cells; the
        /// separator is the candidate (, tab ; | :) seen outside quotes the same number of times on
        /// most records (the most such records, then the higher count, then the order listed); a
        /// backslash before a quote inside quotes makes it the escape. Null when no candidate is
        /// seen on every record (a single column, say).
        /// </summary>
        public static DelimeterSet ProcessText(TextReader reader)
        {
            var buffer = new char[SampleChars];
            int length = 0, read;
            while (length < buffer.Length && (read = reader.Read(buffer, length, buffer.Length - length)) > 0)
                length += read;
            string text = new string(buffer, 0, length);
            bool truncated = length == buffer.Length;
            if (text.Length == 0)
                return null;

            char? quote = s_quotes.Cast<char?>().FirstOrDefault(candidate => IsQuote(text, candidate.Value));
            char? best = null;
            int bestRecords = 0, bestCount = 0;
            foreach (char separator in s_separators)
            {
                var counts = CountPerRecord(text, separator, quote, truncated);
                if (counts.Count == 0 || counts.Any(count => count == 0))
                    continue;
                var mode = counts.GroupBy(count => count).OrderByDescending(group => group.Count()).ThenByDescending(group => group.Key).First();
                if (mode.Count() > bestRecords || (mode.Count() == bestRecords && mode.Key > bestCount))
                {
                    best = separator;
                    bestRecords = mode.Count();
                    bestCount = mode.Key;
                }
            }
            if (!best.HasValue)
                return null;
            char? escape = quote.HasValue && text.Contains("\\" + quote.Value) ? '\\' : (char?)null;
            return new DelimeterSet { FieldSeparate = best, FieldOpen = quote, FieldClose = quote, EscapeCharacter = escape };
        }

        /// <summary>True when the character opens a cell (at a line start or after a separator candidate) and closes one.</summary>
        private static bool IsQuote(string text, char quote)
        {
            bool opens = false, closes = false;
            for (int index = 0; index < text.Length && !(opens && closes); index++)
            {
                if (text[index] != quote)
                    continue;
                char before = index == 0 ? '\n' : text[index - 1];
                char after = index + 1 < text.Length ? text[index + 1] : '\n';
                opens |= before == '\n' || before == '\r' || s_separators.Contains(before);
                closes |= index > 0 && (after == '\n' || after == '\r' || s_separators.Contains(after));
            }
            return opens && closes;
        }

        /// <summary>Separator counts of each record (records split by line breaks outside quotes), blank lines left out.</summary>
        private static List<int> CountPerRecord(string text, char separator, char? quote, bool dropLast)
        {
            var counts = new List<int>();
            bool quoted = false, blank = true;
            int count = 0;
            for (int index = 0; index < text.Length && counts.Count < SampleRecords; index++)
            {
                char value = text[index];
                if (quote.HasValue && value == quote.Value)
                {
                    quoted = !quoted;
                    blank = false;
                }
                else if (!quoted && (value == '\n' || value == '\r'))
                {
                    if (!blank)
                        counts.Add(count);
                    count = 0;
                    blank = true;
                }
                else
                {
                    if (!quoted && value == separator)
                        count++;
                    if (!char.IsWhiteSpace(value))
                        blank = false;
                }
            }
            if (!blank && !dropLast && counts.Count < SampleRecords)
                counts.Add(count);
            return counts;
        }
    }
}
