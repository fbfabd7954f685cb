// Stand-in for the vendor framework WelmeLio.Core (not available): readers of a table written as
// HTML (hands on to HtmlAgilityPack) or as a Markdown pipe table, row by row.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using HtmlAgilityPack;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.WEB.Markup.HTML.Common;

namespace WelmeLio.Core.WEB.Markup.HTML.Constant
{
    /// <summary>Names of HTML elements.</summary>
    public static class TagID
    {
        public const string table = "table";
        public const string _table = table;
    }
}

namespace WelmeLio.Core.WEB.Markup.HTML.Common
{
    /// <summary>Picks one element of a document: by tag, optionally by an attribute value, then by index among those that match.</summary>
    public class ElementIdentifier
    {
        public ElementIdentifier(string tagName)
        {
            TagName = tagName;
        }

        public string TagName { get; }

        /// <summary>Index among the matching elements; null is the first.</summary>
        public int? ElementIndex { get; set; }

        /// <summary>When set, only elements with this attribute match.</summary>
        public string AttributeName { get; set; }

        /// <summary>When set with <see cref="AttributeName"/>, the attribute must have this value (case ignored).</summary>
        public string AttributeValue { get; set; }
    }
}

namespace WelmeLio.Core.TextTable.TableReader.HTMLTableReader
{
    /// <summary>
    /// Reads the rows of one table of an HTML document. With a header the first row names the
    /// columns, otherwise they are "Column1"... Cell text is decoded; a &lt;br&gt; is a line break.
    /// </summary>
    public class HTMLDataReader : IDisposable
    {
        private readonly List<List<string>> _rows = new List<List<string>>();
        private int _next;
        private List<string> _current = new List<string>();

        public HTMLDataReader(TextReader reader, ElementIdentifier element, bool hasHeader)
        {
            var document = new HtmlDocument();
            document.Load(reader);
            string tag = string.IsNullOrEmpty(element?.TagName) ? "table" : element.TagName;
            var matches = document.DocumentNode.Descendants(tag).Where(node => Matches(node, element)).ToList();
            int index = element?.ElementIndex ?? 0;
            Headers = new List<TextHeader>();
            if (index < 0 || index >= matches.Count)
                return;
            var table = matches[index];
            foreach (var row in table.Descendants("tr").Where(row => row.Ancestors(tag).FirstOrDefault() == table))
                _rows.Add(row.Elements("td").Concat(row.Elements("th")).OrderBy(cell => cell.StreamPosition).Select(CellText).ToList());
            if (_rows.Count == 0)
                return;
            var first = _rows[0];
            for (int column = 0; column < first.Count; column++)
                Headers.Add(new TextHeader(column, hasHeader ? first[column] : "Column" + (column + 1)));
            if (hasHeader)
                _next = 1;
        }

        public List<TextHeader> Headers { get; }

        public bool Read()
        {
            if (_next >= _rows.Count)
                return false;
            _current = _rows[_next++];
            return true;
        }

        /// <summary>Fills <paramref name="values"/> with the cells of the current row.</summary>
        public void GetValues(List<string> values)
        {
            values.Clear();
            values.AddRange(_current);
        }

        public void Dispose() { }

        private static bool Matches(HtmlNode node, ElementIdentifier element)
        {
            if (string.IsNullOrEmpty(element?.AttributeName))
                return true;
            var attribute = node.Attributes[element.AttributeName];
            if (attribute == null)
                return false;
            return string.IsNullOrEmpty(element.AttributeValue)
                || string.Equals(HtmlEntity.DeEntitize(attribute.Value), element.AttributeValue, StringComparison.OrdinalIgnoreCase);
        }

        private static string CellText(HtmlNode cell)
        {
            var text = new StringBuilder();
            foreach (var node in cell.Descendants())
            {
                if (node.NodeType == HtmlNodeType.Text)
                    text.Append(HtmlEntity.DeEntitize(node.InnerText));
                else if (node.Name == "br")
                    text.Append('\n');
            }
            return text.ToString().Trim();
        }
    }
}

namespace WelmeLio.Core.TextTable.TableReader.MarkDownTableReader
{
    /// <summary>
    /// Reads a Markdown pipe table: the first table line names the columns, a line of dashes under
    /// it is skipped, and each later line is a row. Cells are trimmed; "\|" and "&amp;#124;" are a pipe.
    /// </summary>
    public class MarkdownDataReader : IDisposable
    {
        private readonly TextReader _reader;
        private List<string> _current = new List<string>();

        public MarkdownDataReader(TextReader reader)
        {
            _reader = reader;
            Headers = new List<TextHeader>();
            var header = NextCells();
            if (header == null)
                return;
            for (int column = 0; column < header.Count; column++)
                Headers.Add(new TextHeader(column, header[column]));
        }

        public List<TextHeader> Headers { get; }

        public bool Read()
        {
            var cells = NextCells();
            while (cells != null && IsSeparator(cells))
                cells = NextCells();
            if (cells == null)
                return false;
            _current = cells;
            return true;
        }

        public List<string> GetValues() => new List<string>(_current);

        public void Dispose() { }

        private List<string> NextCells()
        {
            string line;
            while ((line = _reader.ReadLine()) != null)
            {
                line = line.Trim();
                if (line.Length > 0 && line.IndexOf('|') >= 0)
                    return SplitCells(line);
            }
            return null;
        }

        private static List<string> SplitCells(string line)
        {
            if (line.StartsWith("|"))
                line = line.Substring(1);
            if (line.EndsWith("|") && !line.EndsWith("\\|"))
                line = line.Substring(0, line.Length - 1);
            var cells = new List<string>();
            var cell = new StringBuilder();
            for (int index = 0; index < line.Length; index++)
            {
                char value = line[index];
                if (value == '\\' && index + 1 < line.Length && line[index + 1] == '|')
                {
                    cell.Append('|');
                    index++;
                }
                else if (value == '|')
                {
                    cells.Add(Clean(cell));
                    cell.Clear();
                }
                else
                {
                    cell.Append(value);
                }
            }
            cells.Add(Clean(cell));
            return cells;
        }

        private static string Clean(StringBuilder cell) => cell.ToString().Replace("&#124;", "|").Trim();

        private static bool IsSeparator(List<string> cells)
            => cells.All(cell => cell.Length > 0 && cell.Trim(':').Length > 0 && cell.Trim(':').All(value => value == '-'));
    }
}
