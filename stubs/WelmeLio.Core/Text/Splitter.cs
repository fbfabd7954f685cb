// Stand-in for the vendor framework WelmeLio.Core (not available): text splitters that remember
// the separator they last split on.
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;
using WelmeLio.Core.Text.Splitter.Interface;

namespace WelmeLio.Core.Text.Splitter.Interface
{
    public interface ISplitterToken
    {
        /// <summary>The separator found before the last part given out (empty before the first).</summary>
        object LastToken { get; }

        IEnumerable<string> Split(string text);
    }
}

namespace WelmeLio.Core.Text.Splitter
{
    /// <summary>Splits on a fixed string.</summary>
    public class StringSplitter : ISplitterToken
    {
        private readonly string _separator;

        public StringSplitter(string separator)
        {
            _separator = separator;
        }

        public object LastToken { get; private set; } = string.Empty;

        public IEnumerable<string> Split(string text)
        {
            LastToken = string.Empty;
            if (text == null)
                yield break;
            if (string.IsNullOrEmpty(_separator))
            {
                yield return text;
                yield break;
            }
            int start = 0;
            while (true)
            {
                int found = text.IndexOf(_separator, start, StringComparison.Ordinal);
                if (found < 0)
                    break;
                yield return text.Substring(start, found - start);
                LastToken = _separator;
                start = found + _separator.Length;
            }
            yield return text.Substring(start);
        }
    }

    /// <summary>Splits on a regular expression; the matched text is the token.</summary>
    public class RegexSplitter : ISplitterToken
    {
        private readonly Regex _regex;

        public RegexSplitter(string pattern)
        {
            _regex = new Regex(pattern);
        }

        public object LastToken { get; private set; } = string.Empty;

        public IEnumerable<string> Split(string text)
        {
            LastToken = string.Empty;
            if (text == null)
                yield break;
            int start = 0;
            foreach (Match match in _regex.Matches(text))
            {
                if (match.Length == 0)
                    continue;
                yield return text.Substring(start, match.Index - start);
                LastToken = match.Value;
                start = match.Index + match.Length;
            }
            yield return text.Substring(start);
        }
    }

    /// <summary>Splits on line breaks (CR LF, LF or CR).</summary>
    public class NewLineSplitter : RegexSplitter
    {
        public NewLineSplitter() : base(@"\r\n|\n|\r") { }
    }
}
