/*
 * Parses a template once into a tree of nodes, then renders lists of nodes against a root object
 * by reflection. The constructor splits the top level at the first Repeat block into Head, RowBody
 * and Tail, and a caller renders each list with Render. Rendering writes text nodes as they are
 * and evaluates value tags as paths over loop variables and root properties. If blocks keep their
 * text only when their condition holds, and Loop blocks render their children once per item. Loop
 * items are kept in _variables only while their loop runs. Unbalanced block tags, unknown names
 * and missing indexers raise FormatException.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Text.RegularExpressions;

namespace DataApp.Shared.Engine.Scripting.Template
{
    /// <summary>
    /// Renders the text templates of <see cref="TemplateMacro"/> over a <see cref="Presenter{TColumn}"/>:
    /// "{Name.Property}" and "{Row[Column]}" give values, "{BeginLoop:Columns}...{EndLoop}" repeats
    /// for each item of a collection (the item is named by the singular, "Column"),
    /// "{If: A &lt; B}...{EndIf}" keeps its text when the comparison holds, and
    /// "{Repeat:Rows}...{EndRepeat}" marks the part written once for every row.
    /// </summary>
    internal class TemplateRenderer
    {
        /// <summary>
        /// A tag is braces with no brace inside, so in "{a{b}" only "{b}" is a tag and "{a" stays
        /// text.
        /// </summary>
        private static readonly Regex Tag = new Regex(@"\{(?<tag>[^{}]*)\}", RegexOptions.Compiled);
        /// <summary>
        /// Left and right are lazy and the two-character operators come first in the alternation,
        /// so "Columns.Count &gt;= 2" gives left "Columns.Count", op "&gt;=" and right "2".
        /// </summary>
        private static readonly Regex Comparison = new Regex(@"^\s*(?<left>.+?)\s*(?<op><=|>=|==|!=|<|>)\s*(?<right>.+?)\s*$", RegexOptions.Compiled);

        /// <summary>
        /// The object whose public properties the first name of a path is looked up on, when no
        /// loop variable has that name.
        /// </summary>
        private readonly object _root;
        /// <summary>
        /// Loop items by name, compared without case; Lookup checks them before the root, so an
        /// item hides a root property of the same name.
        /// </summary>
        private readonly Dictionary<string, object> _variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        /// <summary>The template split at its row block: before, once per row, after.</summary>
        internal TemplateRenderer(string template, object root)
        {
            _root = root;
            var nodes = Parse(template ?? string.Empty);
            // Only the first Repeat at the top level splits the template; a Repeat nested in a
            // block, or a later one, renders its children once where it stands.
            int repeat = nodes.FindIndex(node => node.Kind == NodeKind.Repeat);
            Head = repeat < 0 ? nodes : nodes.Take(repeat).ToList();
            // Without a Repeat block the whole template is Head, and RowBody and Tail are empty
            // lists.
            RowBody = repeat < 0 ? new List<Node>() : nodes[repeat].Children;
            Tail = repeat < 0 ? new List<Node>() : nodes.Skip(repeat + 1).ToList();
        }

        internal List<Node> Head { get; }

        internal List<Node> RowBody { get; }

        internal List<Node> Tail { get; }

        internal string Render(List<Node> nodes)
        {
            var output = new StringBuilder();
            Render(nodes, output);
            return output.ToString();
        }

        private void Render(List<Node> nodes, StringBuilder output)
        {
            foreach (var node in nodes)
            {
                switch (node.Kind)
                {
                    case NodeKind.Text:
                        output.Append(node.Text);
                        break;
                    case NodeKind.Value:
                        // Convert.ToString gives an empty string for null and formats numbers in
                        // the current culture, so "{2.5}" may print as "2,5".
                        output.Append(Convert.ToString(Evaluate(node.Text), CultureInfo.CurrentCulture));
                        break;
                    case NodeKind.If:
                        if (Test(node.Text))
                            Render(node.Children, output);
                        break;
                    case NodeKind.Loop:
                        // The item name is the argument without one trailing lowercase "s":
                        // "Columns" gives "Column" and "Rows" gives "Row", while "Data" keeps its
                        // own name.
                        string name = node.Text.EndsWith("s", StringComparison.Ordinal) ? node.Text.Substring(0, node.Text.Length - 1) : node.Text;
                        // The collection is evaluated before the item variable is set; a null or
                        // non-enumerable result gives no iterations.
                        foreach (var item in (Evaluate(node.Text) as IEnumerable) ?? Array.Empty<object>())
                        {
                            _variables[name] = item;
                            Render(node.Children, output);
                        }
                        // Removed after the loop, so the name falls back to the root property of
                        // that name.
                        _variables.Remove(name);
                        break;
                    case NodeKind.Repeat:
                        Render(node.Children, output);
                        break;
                }
            }
        }

        private bool Test(string condition)
        {
            var match = Comparison.Match(condition);
            if (!match.Success)
                return Convert.ToBoolean(Evaluate(condition), CultureInfo.InvariantCulture);
            object left = Evaluate(match.Groups["left"].Value), right = Evaluate(match.Groups["right"].Value);
            // Both sides numeric gives a numeric comparison, otherwise an ordinal text comparison:
            // "10 > 9" is true as numbers, though "10" sorts before "9" as text.
            int compare = double.TryParse(Convert.ToString(left, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double l)
                       && double.TryParse(Convert.ToString(right, CultureInfo.InvariantCulture), NumberStyles.Float, CultureInfo.InvariantCulture, out double r)
                ? l.CompareTo(r)
                : string.CompareOrdinal(Convert.ToString(left, CultureInfo.InvariantCulture), Convert.ToString(right, CultureInfo.InvariantCulture));
            switch (match.Groups["op"].Value)
            {
                case "<": return compare < 0;
                case "<=": return compare <= 0;
                case ">": return compare > 0;
                case ">=": return compare >= 0;
                case "==": return compare == 0;
                // The regex yields only the six operators, so this branch is "!=".
                default: return compare != 0;
            }
        }

        /// <summary>A number, or a path such as "Column.Name", "Columns.Count", "Row[Column]".</summary>
        private object Evaluate(string expression)
        {
            expression = expression.Trim();
            // A whole number or decimal is returned as a double, so a literal index such as
            // "Rows[0]" reaches Index as a double key.
            if (double.TryParse(expression, NumberStyles.Float, CultureInfo.InvariantCulture, out double number))
                return number;
            object current = null;
            bool first = true;
            // Each part is a word with an optional bracketed index; dots and other characters
            // between parts are skipped. In "Row[Column]", "Row" is looked up first and then
            // indexed by the value of "Column".
            foreach (Match part in Regex.Matches(expression, @"(?<name>\w+)(\[(?<index>[^\]]+)\])?"))
            {
                string name = part.Groups["name"].Value;
                // Only the first name comes from variables or the root; each later name is a
                // property of the value before it.
                current = first ? Lookup(name) : Member(current, name);
                first = false;
                if (part.Groups["index"].Success)
                    current = Index(current, Evaluate(part.Groups["index"].Value));
            }
            // An expression with no word in it returns null.
            return current;
        }

        private object Lookup(string name)
        {
            if (_variables.TryGetValue(name, out var value))
                return value;
            // Outside a Rows loop no "Row" variable exists, so "Row" is read from the root's Rows
            // property.
            if (string.Equals(name, "Row", StringComparison.OrdinalIgnoreCase))
                name = "Rows";
            return Member(_root, name);
        }

        private static object Member(object target, string name)
        {
            // Public instance properties only, matched without case; a null target or an indexer
            // by that name is reported as an unknown name.
            var property = target?.GetType().GetProperty(name, BindingFlags.Public | BindingFlags.Instance | BindingFlags.IgnoreCase);
            if (property == null || property.GetIndexParameters().Length > 0)
                throw new FormatException("Template: unknown name '" + name + "'.");
            return property.GetValue(target);
        }

        private static object Index(object target, object key)
        {
            // The first public property with one index parameter whose type accepts the key; a
            // null key matches no indexer.
            var indexer = target?.GetType().GetProperties()
                .FirstOrDefault(p => p.GetIndexParameters().Length == 1 && p.GetIndexParameters()[0].ParameterType.IsInstanceOfType(key));
            if (indexer == null)
                throw new FormatException("Template: no index of " + target?.GetType().Name + " by " + key?.GetType().Name + ".");
            return indexer.GetValue(target, new[] { key });
        }

        private static List<Node> Parse(string template)
        {
            var root = new List<Node>();
            // Each entry holds an open block node and the end keyword that must close it.
            var stack = new Stack<(Node node, string end)>();
            List<Node> current = root;
            int position = 0;
            foreach (Match tag in Tag.Matches(template))
            {
                string text = tag.Groups["tag"].Value;
                int colon = text.IndexOf(':');
                // The keyword is the text before the first colon and the argument is the rest:
                // "{If: A < B}" gives "If" and "A < B". Without a colon the whole tag is the
                // keyword.
                string keyword = colon < 0 ? text.Trim() : text.Substring(0, colon).Trim();
                string argument = colon < 0 ? string.Empty : text.Substring(colon + 1).Trim();
                int textEnd = tag.Index;
                int after = tag.Index + tag.Length;
                // A block tag alone on its line takes its indent and line break with it.
                if (IsBlockTag(keyword) && IsStandalone(template, tag.Index, after, out int lineStart, out int lineEnd))
                {
                    // Math.Max keeps the cut from reaching back into text that an earlier tag has
                    // already consumed.
                    textEnd = Math.Max(position, lineStart);
                    after = lineEnd;
                }
                if (textEnd > position)
                    current.Add(new Node(NodeKind.Text, template.Substring(position, textEnd - position)));
                position = after;
                switch (keyword)
                {
                    case "BeginLoop":
                    case "If":
                    case "Repeat":
                        var node = new Node(keyword == "BeginLoop" ? NodeKind.Loop : keyword == "If" ? NodeKind.If : NodeKind.Repeat, argument);
                        current.Add(node);
                        // The expected end is EndLoop for BeginLoop and "End" plus the keyword for
                        // If and Repeat.
                        stack.Push((node, keyword == "BeginLoop" ? "EndLoop" : "End" + keyword));
                        current = node.Children;
                        break;
                    case "EndLoop":
                    case "EndIf":
                    case "EndRepeat":
                        // An end tag must match the innermost open block: "{EndIf}" while a loop
                        // is open is an error.
                        if (stack.Count == 0 || stack.Peek().end != keyword)
                            throw new FormatException("Template: '{" + keyword + "}' without its opening tag.");
                        stack.Pop();
                        // Later nodes go back into the parent block's children, or into the root
                        // at the top level.
                        current = stack.Count == 0 ? root : stack.Peek().node.Children;
                        break;
                    default:
                        // Any other tag, including one with an unknown keyword, becomes a value
                        // holding the tag's full untrimmed text; Evaluate trims it.
                        current.Add(new Node(NodeKind.Value, text));
                        break;
                }
            }
            // Only the innermost unclosed block is named in the message.
            if (stack.Count > 0)
                throw new FormatException("Template: '{" + stack.Peek().end + "}' is missing.");
            // Text after the last tag, or the whole template when it has no tags.
            if (position < template.Length)
                current.Add(new Node(NodeKind.Text, template.Substring(position)));
            return root;
        }

        private static bool IsBlockTag(string keyword)
            => keyword == "BeginLoop" || keyword == "EndLoop" || keyword == "If" || keyword == "EndIf" || keyword == "Repeat" || keyword == "EndRepeat";

        private static bool IsStandalone(string template, int start, int end, out int lineStart, out int lineEnd)
        {
            lineStart = start;
            // Only spaces and tabs are skipped on either side of the tag.
            while (lineStart > 0 && (template[lineStart - 1] == ' ' || template[lineStart - 1] == '\t'))
                lineStart--;
            lineEnd = end;
            while (lineEnd < template.Length && (template[lineEnd] == ' ' || template[lineEnd] == '\t'))
                lineEnd++;
            // The tag starts its line when the template begins there or the character before is
            // '\n'.
            bool atLineStart = lineStart == 0 || template[lineStart - 1] == '\n';
            // At most one line ending is consumed, "\r\n" or "\n", so blank lines after the tag
            // are kept.
            if (lineEnd < template.Length && template[lineEnd] == '\r')
                lineEnd++;
            if (lineEnd < template.Length && template[lineEnd] == '\n')
                lineEnd++;
            // The tag ends its line when the template ends or a '\n' was just consumed; "{EndIf}x"
            // is not standalone and keeps its surroundings.
            bool atLineEnd = lineEnd == template.Length || template[lineEnd - 1] == '\n';
            return atLineStart && atLineEnd;
        }

        internal enum NodeKind { Text, Value, If, Loop, Repeat }

        internal sealed class Node
        {
            internal Node(NodeKind kind, string text)
            {
                Kind = kind;
                Text = text;
            }

            internal NodeKind Kind { get; }

            internal string Text { get; }

            /// <summary>
            /// Filled only for If, Loop and Repeat nodes; Text and Value nodes keep this list
            /// empty.
            /// </summary>
            internal List<Node> Children { get; } = new List<Node>();
        }
    }
}
