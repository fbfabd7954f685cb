// Stand-in for the vendor framework WelmeLio.Core (not available): accent removal and plain-text tidying.
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace WelmeLio.Core.Text.Common
{
    public static class DiacriticsHelper
    {
        /// <summary>Removes accents: "Crème brûlée" gives "Creme brulee".</summary>
        public static string RemoveDiacritics(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var decomposed = text.Normalize(NormalizationForm.FormD);
            var result = new StringBuilder(decomposed.Length);
            foreach (char current in decomposed)
                if (CharUnicodeInfo.GetUnicodeCategory(current) != UnicodeCategory.NonSpacingMark)
                    result.Append(current);
            return result.ToString().Normalize(NormalizationForm.FormC);
        }
    }

    /// <summary>
    /// Collects text and compiles it tidy: each line trimmed, runs of spaces and tabs made one
    /// space, and runs of blank lines made one.
    /// </summary>
    public class TextCompiler
    {
        private static readonly Regex Spaces = new Regex(@"[ \t\u00A0]+", RegexOptions.Compiled);
        private readonly StringBuilder _text = new StringBuilder();

        public void WriteText(string text) => _text.Append(text);

        /// <summary>The tidy text of all that was written since the last call; the buffer is then empty.</summary>
        public string Compile()
        {
            var lines = _text.ToString().Replace("\r\n", "\n").Replace('\r', '\n').Split('\n');
            _text.Clear();
            var result = new StringBuilder();
            bool blankPending = false;
            foreach (var rawLine in lines)
            {
                var line = Spaces.Replace(rawLine, " ").Trim();
                if (line.Length == 0)
                {
                    blankPending = result.Length > 0;
                    continue;
                }
                if (result.Length > 0)
                    result.Append(blankPending ? "\n\n" : "\n");
                result.Append(line);
                blankPending = false;
            }
            return result.ToString();
        }
    }
}
