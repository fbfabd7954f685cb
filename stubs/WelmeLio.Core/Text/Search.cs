// Stand-in for the vendor framework WelmeLio.Core (not available): string helpers for case,
// regular expressions and wildcards.
using System;
using System.Globalization;
using System.Text;
using System.Text.RegularExpressions;

namespace WelmeLio.Core.Text.Extensions
{
    /// <summary>Regular-expression and wildcard helpers, callable as extensions or statically.</summary>
    public static class Search
    {
        /// <summary>Escapes every character that has a meaning in a regular expression.</summary>
        public static string EscapeRegex(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = Regex.Escape(text);
            // Regex.Escape leaves these alone, but they matter inside a character class.
            return result.Replace("]", "\\]").Replace("}", "\\}").Replace("-", "\\-");
        }

        /// <summary>Escapes "$" so the text is taken literally as a replacement.</summary>
        public static string EscapeRegexReplace(this string text)
            => string.IsNullOrEmpty(text) ? text : text.Replace("$", "$$");

        /// <summary>Turns the typeable escapes \t, \n, \r and \\ into their characters, for a regex replacement.</summary>
        public static string UnescapeRegexTypeable(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = new StringBuilder(text.Length);
            for (int index = 0; index < text.Length; index++)
            {
                char current = text[index];
                if (current == '\\' && index + 1 < text.Length)
                {
                    char next = text[index + 1];
                    switch (next)
                    {
                        case 't': result.Append('\t'); index++; continue;
                        case 'n': result.Append('\n'); index++; continue;
                        case 'r': result.Append('\r'); index++; continue;
                        case '\\': result.Append('\\'); index++; continue;
                    }
                }
                result.Append(current);
            }
            return result.ToString();
        }

        /// <summary>A regular expression for a wildcard pattern: "*" any run, "?" any one character.</summary>
        public static string WildCardToRegexString(this string pattern)
        {
            if (pattern == null)
                return null;
            var result = new StringBuilder();
            foreach (char current in pattern)
            {
                if (current == '*')
                    result.Append(".*");
                else if (current == '?')
                    result.Append('.');
                else
                    result.Append(Regex.Escape(current.ToString()));
            }
            return result.ToString();
        }
    }

    public static class StringExtensions
    {
        /// <summary>Whole-text wildcard match ("*" and "?").</summary>
        public static bool IsWildcardMatch(this string text, string pattern, bool ignoreCase)
        {
            if (text == null || pattern == null)
                return false;
            var options = RegexOptions.Singleline | (ignoreCase ? RegexOptions.IgnoreCase | RegexOptions.CultureInvariant : RegexOptions.None);
            return Regex.IsMatch(text, "^" + pattern.WildCardToRegexString() + "$", options);
        }

        public static bool IsValidRegex(this string pattern)
        {
            if (pattern == null)
                return false;
            try
            {
                _ = new Regex(pattern);
                return true;
            }
            catch (ArgumentException)
            {
                return false;
            }
        }

        /// <summary>Spaces out a joined-up name: "SelectSource" gives "Select Source", "HTMLFile" gives "HTML File".</summary>
        public static string AddSpace(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = new StringBuilder(text.Length + 8);
            for (int index = 0; index < text.Length; index++)
            {
                char current = text[index];
                if (index > 0 && char.IsUpper(current) && text[index - 1] != ' ')
                {
                    char previous = text[index - 1];
                    bool nextLower = index + 1 < text.Length && char.IsLower(text[index + 1]);
                    if (char.IsLower(previous) || char.IsDigit(previous) || (char.IsUpper(previous) && nextLower))
                        result.Append(' ');
                }
                result.Append(current);
            }
            return result.ToString();
        }

        /// <summary>Each word starts upper case, the rest lower case: "the CAT sat" gives "The Cat Sat".</summary>
        public static string CaseTitle(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = new StringBuilder(text.Length);
            bool wordStart = true;
            foreach (char current in text)
            {
                if (char.IsLetterOrDigit(current) || current == '\'')
                {
                    result.Append(wordStart ? char.ToUpper(current, CultureInfo.CurrentCulture) : char.ToLower(current, CultureInfo.CurrentCulture));
                    wordStart = false;
                }
                else
                {
                    result.Append(current);
                    wordStart = true;
                }
            }
            return result.ToString();
        }

        /// <summary>Each sentence starts upper case, the rest lower case: "HELLO. bye" gives "Hello. Bye".</summary>
        public static string CaseSentence(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = new StringBuilder(text.Length);
            bool sentenceStart = true;
            foreach (char current in text)
            {
                if (char.IsLetter(current))
                {
                    result.Append(sentenceStart ? char.ToUpper(current, CultureInfo.CurrentCulture) : char.ToLower(current, CultureInfo.CurrentCulture));
                    sentenceStart = false;
                }
                else
                {
                    result.Append(current);
                    if (current == '.' || current == '!' || current == '?')
                        sentenceStart = true;
                    else if (char.IsDigit(current))
                        sentenceStart = false;
                }
            }
            return result.ToString();
        }

        /// <summary>The first letter of each word upper case, the rest left as it is: "mcDonald farm" gives "McDonald Farm".</summary>
        public static string CaseCapitalise(this string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            var result = new StringBuilder(text.Length);
            bool wordStart = true;
            foreach (char current in text)
            {
                if (char.IsWhiteSpace(current))
                {
                    wordStart = true;
                    result.Append(current);
                }
                else
                {
                    result.Append(wordStart ? char.ToUpper(current, CultureInfo.CurrentCulture) : current);
                    wordStart = false;
                }
            }
            return result.ToString();
        }
    }
}
