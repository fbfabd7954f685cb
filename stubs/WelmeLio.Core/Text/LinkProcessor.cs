// Stand-in for the vendor framework WelmeLio.Core (not available): turns web addresses in (already
// HTML-encoded) text into links and its line breaks into a given markup.
using System.Text.RegularExpressions;

namespace WelmeLio.Core.Text.TokenParser.Specialised
{
    public class LinkProcessor
    {
        private static readonly Regex s_link = new Regex(@"\b(?:(?:https?|ftp)://|www\.)[^\s<>""']+", RegexOptions.IgnoreCase | RegexOptions.Compiled);
        private static readonly Regex s_lineBreak = new Regex(@"\r\n|\n|\r", RegexOptions.Compiled);
        private readonly string _lineBreak;

        /// <param name="lineBreak">What each line break becomes, e.g. "&lt;br/&gt;".</param>
        public LinkProcessor(string lineBreak)
        {
            _lineBreak = lineBreak ?? string.Empty;
        }

        /// <summary>"see www.a.com" gives "see &lt;a href="http://www.a.com"&gt;www.a.com&lt;/a&gt;"; line breaks become the given markup.</summary>
        public string ProcessString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            string linked = s_link.Replace(text, match =>
            {
                string address = match.Value;
                string target = address.StartsWith("www.", System.StringComparison.OrdinalIgnoreCase) ? "http://" + address : address;
                return "<a href=\"" + target + "\">" + address + "</a>";
            });
            return s_lineBreak.Replace(linked, _lineBreak);
        }
    }
}
