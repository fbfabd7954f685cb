// Stand-in for the vendor framework WelmeLio.Core (not available): the delimiter sets of
// delimited text (single characters) and of token-delimited text (strings).
using System;
using System.Globalization;

namespace WelmeLio.Core.TextTable.Shared
{
    /// <summary>How cells are surrounded with the field open and close characters when written.</summary>
    public enum CSVQuoteMode
    {
        AllowBestCase,
        Always,
        Never,
        AlwaysNotEmpty,
        /// <summary>Surrounded where the content needs it (the best case).</summary>
        AsNeeded = AllowBestCase
    }

    /// <summary>Single-character delimiters of delimited text; a null character is not used.</summary>
    public class DelimeterSet
    {
        public DelimeterSet() { }

        /// <summary>Copies <paramref name="copy"/>; null gives the CSV defaults.</summary>
        public DelimeterSet(DelimeterSet copy)
        {
            copy = copy ?? CreateCSV();
            UpdateFrom(copy);
        }

        public char? FieldOpen { get; set; }

        public char? FieldClose { get; set; }

        public char? FieldSeparate { get; set; }

        public char? EscapeCharacter { get; set; }

        public string FieldOpenString => FieldOpen?.ToString() ?? string.Empty;

        public string FieldCloseString => FieldClose?.ToString() ?? string.Empty;

        public string FieldSeparateString => FieldSeparate?.ToString() ?? string.Empty;

        public string EscapeCharacterString => EscapeCharacter?.ToString() ?? string.Empty;

        /// <summary>Comma separated, fields in double quotes, a quote inside a field doubled.</summary>
        public static DelimeterSet CreateCSV() => new DelimeterSet { FieldSeparate = ',', FieldOpen = '"', FieldClose = '"' };

        /// <summary>Tab separated, fields in double quotes.</summary>
        public static DelimeterSet CreateTAB() => new DelimeterSet { FieldSeparate = '\t', FieldOpen = '"', FieldClose = '"' };

        public static bool HasOpenClose(DelimeterSet set) => set != null && (set.FieldOpen.HasValue || set.FieldClose.HasValue);

        public static bool HasEscape(DelimeterSet set) => set?.EscapeCharacter.HasValue == true;

        public void UpdateFrom(DelimeterSet other)
        {
            FieldOpen = other.FieldOpen;
            FieldClose = other.FieldClose;
            FieldSeparate = other.FieldSeparate;
            EscapeCharacter = other.EscapeCharacter;
        }

        /// <summary>Takes the open and close characters of <paramref name="other"/> where it has them.</summary>
        public void UpdateFromFilledOpenClose(DelimeterSet other)
        {
            if (other.FieldOpen.HasValue)
                FieldOpen = other.FieldOpen;
            if (other.FieldClose.HasValue)
                FieldClose = other.FieldClose;
        }

        /// <summary>A character as typeable text: "Tab", "Spc", "\n", "\r", "U+0001"; null as empty.</summary>
        public static string EncodeChar(char? value)
        {
            if (!value.HasValue)
                return string.Empty;
            switch (value.Value)
            {
                case '\t': return "Tab";
                case ' ': return "Spc";
                case '\n': return "\\n";
                case '\r': return "\\r";
            }
            return char.IsControl(value.Value) ? "U+" + ((int)value.Value).ToString("X4") : value.Value.ToString();
        }

        /// <summary>The reverse of <see cref="EncodeChar"/>; empty text gives null.</summary>
        public static char? DecodeChar(string text)
        {
            if (string.IsNullOrEmpty(text))
                return null;
            switch (text.Trim().ToLowerInvariant())
            {
                case "tab": case "\\t": return '\t';
                case "spc": return ' ';
                case "\\n": return '\n';
                case "\\r": return '\r';
            }
            if (text.StartsWith("U+", StringComparison.OrdinalIgnoreCase)
                && int.TryParse(text.Substring(2), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out int code))
                return (char)code;
            return text[0];
        }
    }

    /// <summary>String tokens around and between records and fields of token-delimited text.</summary>
    public class TokenSet
    {
        public TokenSet() { }

        public TokenSet(TokenSet copy)
        {
            if (copy == null)
                return;
            RecordOpen = copy.RecordOpen;
            RecordClose = copy.RecordClose;
            RecordSeparate = copy.RecordSeparate;
            RecordSeparateNewLine = copy.RecordSeparateNewLine;
            FieldOpen = copy.FieldOpen;
            FieldClose = copy.FieldClose;
            FieldSeparate = copy.FieldSeparate;
            FieldSeparateNewLine = copy.FieldSeparateNewLine;
        }

        public string RecordOpen { get; set; } = string.Empty;

        public string RecordClose { get; set; } = string.Empty;

        public string RecordSeparate { get; set; } = string.Empty;

        /// <summary>Records are separated by a line break (in addition to <see cref="RecordSeparate"/>).</summary>
        public bool RecordSeparateNewLine { get; set; }

        public string FieldOpen { get; set; } = string.Empty;

        public string FieldClose { get; set; } = string.Empty;

        public string FieldSeparate { get; set; } = string.Empty;

        /// <summary>Fields are separated by a line break (in addition to <see cref="FieldSeparate"/>).</summary>
        public bool FieldSeparateNewLine { get; set; }

        public string FieldOpenString => FieldOpen ?? string.Empty;

        public string FieldCloseString => FieldClose ?? string.Empty;

        public string FieldSeparateString => FieldSeparate ?? string.Empty;

        /// <summary>Comma separated fields in double quotes, one record a line.</summary>
        public static TokenSet CreateCSV() => new TokenSet { FieldSeparate = ",", FieldOpen = "\"", FieldClose = "\"", RecordSeparateNewLine = true };
    }
}
