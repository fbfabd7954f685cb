// Stand-in for the vendor framework WelmeLio.Core (not available): HTML encoding, parsing into
// events, text extraction and formatting. Parsing hands on to HtmlAgilityPack.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Text;
using System.Text.RegularExpressions;
using HtmlAgilityPack;
using WelmeLio.Core.WEB.Markup.HTML.Interface;

namespace WelmeLio.Core.WEB.Markup.HTML.Interface
{
    /// <summary>Receives the parts of a parsed document in order.</summary>
    public interface IHTMLConsumer
    {
        void ElementStart(string name, IReadOnlyList<KeyValuePair<string, string>> attributes, bool selfClosing);
        void ElementEnd(string name);
        void Text(string text);
        void Comment(string text);
    }
}

namespace WelmeLio.Core.WEB.Markup.HTML.Common
{
    public static class HTMLText
    {
        public static Func<string, string> HtmlEncode => WebUtility.HtmlEncode;

        public static string HtmlDecode(string text) => WebUtility.HtmlDecode(text);
    }

    /// <summary>Turns entities ("&amp;amp;", "&amp;#233;") back into characters.</summary>
    public class HTMLTextDecoder
    {
        public Func<string, string> Decode => WebUtility.HtmlDecode;
    }
}

namespace WelmeLio.Core.WEB.Common
{
    public static class URLHelper
    {
        public static Func<string, string> UrlEncode => Uri.EscapeDataString;

        public static Func<string, string> UrlDecode => WebUtility.UrlDecode;
    }
}

namespace WelmeLio.Core.WEB.Markup.HTML.Parsing
{
    /// <summary>Parses HTML or XML and feeds it to a consumer while <c>running</c> says so.</summary>
    public class HTMLParser
    {
        public void ProcessSource(string source, IHTMLConsumer consumer, Func<bool> running)
        {
            var document = new HtmlDocument { OptionOutputOriginalCase = true };
            document.LoadHtml(source ?? string.Empty);
            Walk(document.DocumentNode, consumer, running ?? (() => true));
        }

        public void ProcessSource(TextReader source, IHTMLConsumer consumer, Func<bool> running)
            => ProcessSource(source.ReadToEnd(), consumer, running);

        private static bool Walk(HtmlNode node, IHTMLConsumer consumer, Func<bool> running)
        {
            foreach (var child in node.ChildNodes)
            {
                if (!running())
                    return false;
                switch (child.NodeType)
                {
                    case HtmlNodeType.Text:
                        consumer.Text(WebUtility.HtmlDecode(((HtmlTextNode)child).Text));
                        break;
                    case HtmlNodeType.Comment:
                        consumer.Comment(((HtmlCommentNode)child).Comment);
                        break;
                    case HtmlNodeType.Element:
                        var attributes = child.Attributes.Select(a => new KeyValuePair<string, string>(a.OriginalName, a.DeEntitizeValue)).ToList();
                        bool selfClosing = !child.HasChildNodes && (HtmlNode.IsEmptyElement(child.Name) || child.EndNode == child);
                        consumer.ElementStart(child.OriginalName, attributes, selfClosing);
                        if (!Walk(child, consumer, running))
                            return false;
                        if (!selfClosing)
                            consumer.ElementEnd(child.OriginalName);
                        break;
                }
            }
            return true;
        }
    }
}

namespace WelmeLio.Core.WEB.Markup.HTML.Extraction
{
    /// <summary>Writes the readable text of a document: block elements start new lines, scripts and styles are left out, white space is collapsed.</summary>
    public class ExtractorText : IHTMLConsumer
    {
        private static readonly HashSet<string> Blocks = new HashSet<string>(StringComparer.OrdinalIgnoreCase)
        {
            "p", "div", "br", "li", "ul", "ol", "tr", "table", "h1", "h2", "h3", "h4", "h5", "h6",
            "section", "article", "header", "footer", "blockquote", "pre", "dt", "dd", "hr", "title"
        };
        private static readonly HashSet<string> Hidden = new HashSet<string>(StringComparer.OrdinalIgnoreCase) { "script", "style", "head" };

        private TextWriter _target;
        private int _hiddenDepth;
        private bool _pendingSpace;
        private bool _pendingLine;
        private bool _atStart = true;

        public void SetTarget(TextWriter target)
        {
            _target = target;
            _hiddenDepth = 0;
            _pendingSpace = false;
            _pendingLine = false;
            _atStart = true;
        }

        public void ElementStart(string name, IReadOnlyList<KeyValuePair<string, string>> attributes, bool selfClosing)
        {
            if (Hidden.Contains(name) && !selfClosing)
                _hiddenDepth++;
            else if (Blocks.Contains(name))
                _pendingLine = true;
        }

        public void ElementEnd(string name)
        {
            if (Hidden.Contains(name))
                _hiddenDepth = Math.Max(0, _hiddenDepth - 1);
            else if (Blocks.Contains(name))
                _pendingLine = true;
        }

        public void Text(string text)
        {
            if (_hiddenDepth > 0 || _target == null || string.IsNullOrEmpty(text))
                return;
            foreach (char current in text)
            {
                if (char.IsWhiteSpace(current))
                {
                    _pendingSpace = true;
                    continue;
                }
                if (!_atStart)
                {
                    if (_pendingLine)
                        _target.Write(Environment.NewLine);
                    else if (_pendingSpace)
                        _target.Write(' ');
                }
                _pendingLine = false;
                _pendingSpace = false;
                _atStart = false;
                _target.Write(current);
            }
        }

        public void Comment(string text) { }
    }
}

namespace WelmeLio.Core.WEB.Markup.HTML.Formatting
{
    /// <summary>Writes markup again, one element per line, indented two spaces a level.</summary>
    public class HTMLFormatter : IHTMLConsumer
    {
        private TextWriter _target;
        private int _depth;
        private bool _lineOpen;

        public void SetTarget(TextWriter target)
        {
            _target = target;
            _depth = 0;
            _lineOpen = false;
        }

        public void ElementStart(string name, IReadOnlyList<KeyValuePair<string, string>> attributes, bool selfClosing)
        {
            NewLine();
            var tag = new StringBuilder("<").Append(name);
            foreach (var attribute in attributes)
                tag.Append(' ').Append(attribute.Key).Append("=\"").Append(WebUtility.HtmlEncode(attribute.Value)).Append('"');
            tag.Append(selfClosing ? " />" : ">");
            _target.Write(tag.ToString());
            _lineOpen = true;
            if (!selfClosing)
                _depth++;
        }

        public void ElementEnd(string name)
        {
            _depth = Math.Max(0, _depth - 1);
            NewLine();
            _target.Write("</" + name + ">");
            _lineOpen = true;
        }

        public void Text(string text)
        {
            var trimmed = Regex.Replace(text ?? string.Empty, @"\s+", " ").Trim();
            if (trimmed.Length == 0)
                return;
            NewLine();
            _target.Write(WebUtility.HtmlEncode(trimmed));
            _lineOpen = true;
        }

        public void Comment(string text)
        {
            NewLine();
            _target.Write(text);
            _lineOpen = true;
        }

        private void NewLine()
        {
            if (_lineOpen)
                _target.Write(Environment.NewLine);
            _target.Write(new string(' ', _depth * 2));
            _lineOpen = false;
        }
    }
}
