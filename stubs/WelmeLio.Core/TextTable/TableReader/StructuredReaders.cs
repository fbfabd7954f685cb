// Stand-in for the vendor framework WelmeLio.Core (not available): readers that walk a JSON or XML
// document and return, one by one, the records found under a container path. JSON hands on to
// Newtonsoft.Json; XML to System.Xml.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml;
using System.Xml.Linq;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using WelmeLio.Core.TextTable.Implementation.TableRecord;

namespace WelmeLio.Core.TextTable.Implementation.TableRecord
{
    /// <summary>Where records sit: a container path ("a.b" or "a/b") and a record name ("*" or empty for any).</summary>
    internal class RecordPath
    {
        private readonly string[] _container;
        private readonly string _element;

        public RecordPath(string containerPath, string elementName)
        {
            _container = Split(containerPath);
            _element = string.IsNullOrWhiteSpace(elementName) ? null : elementName.Trim();
        }

        /// <summary>JSON: the record's property path (array indexes left out) is the container path, then the element name when one is given.</summary>
        public bool MatchesJson(string[] path)
        {
            int expected = _container.Length + (_element == null ? 0 : 1);
            if (path.Length != expected || !StartsWithContainer(path))
                return false;
            return _element == null || _element == "*" || string.Equals(path[path.Length - 1], _element, StringComparison.Ordinal);
        }

        /// <summary>XML: the record is a child of the container element (the root element when the path is empty) with the element name ("*" or empty for any).</summary>
        public bool MatchesXml(string[] path)
        {
            int containerDepth = _container.Length == 0 ? 1 : _container.Length;
            if (path.Length != containerDepth + 1)
                return false;
            if (_container.Length > 0 && !StartsWithContainer(path))
                return false;
            return _element == null || _element == "*" || string.Equals(path[path.Length - 1], _element, StringComparison.Ordinal);
        }

        private bool StartsWithContainer(string[] path)
        {
            for (int index = 0; index < _container.Length; index++)
                if (!string.Equals(path[index], _container[index], StringComparison.Ordinal))
                    return false;
            return true;
        }

        private static string[] Split(string path)
            => string.IsNullOrWhiteSpace(path) ? new string[0] : path.Split(new[] { '.', '/' }, StringSplitOptions.RemoveEmptyEntries).Select(part => part.Trim()).ToArray();
    }
}

namespace WelmeLio.Core.TextTable.TableReader.JSONTableReader
{
    /// <summary>
    /// Reads the JSON objects at the record path one at a time. Nested objects give columns named
    /// "parent.child"; the first array of objects in a record gives one row per element (the
    /// record's other values repeated); other arrays are kept as their JSON text.
    /// </summary>
    public class JSONDataReader : IDisposable
    {
        private static readonly Regex s_index = new Regex(@"\[\d+\]", RegexOptions.Compiled);
        private readonly JsonTextReader _reader;
        private readonly RecordPath _path;
        private readonly RecordSchema _schema = new RecordSchema();

        public JSONDataReader(TextReader reader, string containerPath, string elementName)
        {
            _reader = new JsonTextReader(reader)
            {
                SupportMultipleContent = true,
                DateParseHandling = DateParseHandling.None,
                FloatParseHandling = FloatParseHandling.Decimal,
                CloseInput = false
            };
            _path = new RecordPath(containerPath, elementName);
        }

        public RecordTable Record { get; private set; }

        public bool Read()
        {
            Record = null;
            while (_reader.Read())
            {
                if (_reader.TokenType != JsonToken.StartObject || !_path.MatchesJson(PathOf(_reader.Path)))
                    continue;
                var record = new RecordTable(_schema);
                var rows = new List<RecordRow> { new RecordRow() };
                bool expanded = false;
                Flatten(JObject.Load(_reader), string.Empty, ref rows, ref expanded);
                record.Rows.AddRange(rows);
                Record = record;
                return true;
            }
            return false;
        }

        public void Dispose() => ((IDisposable)_reader).Dispose();

        private void Flatten(JObject item, string prefix, ref List<RecordRow> rows, ref bool expanded)
        {
            foreach (var property in item.Properties())
            {
                string name = prefix + property.Name;
                var value = property.Value;
                if (value is JObject child)
                {
                    Flatten(child, name + ".", ref rows, ref expanded);
                }
                else if (value is JArray array && !expanded && array.Count > 0 && array.All(element => element is JObject))
                {
                    expanded = true;
                    var result = new List<RecordRow>();
                    foreach (var row in rows)
                    {
                        foreach (JObject element in array)
                        {
                            var elementRows = new List<RecordRow> { row.Copy() };
                            bool inner = true;
                            Flatten(element, name + ".", ref elementRows, ref inner);
                            result.AddRange(elementRows);
                        }
                    }
                    rows = result;
                }
                else
                {
                    uint id = _schema.ColumnID(name);
                    string text = ToText(value);
                    foreach (var row in rows)
                        row.Set(id, text);
                }
            }
        }

        private static string ToText(JToken value)
        {
            switch (value.Type)
            {
                case JTokenType.Null:
                case JTokenType.Undefined: return null;
                case JTokenType.Boolean: return (bool)value ? "true" : "false";
                case JTokenType.String: return (string)value;
                case JTokenType.Integer:
                case JTokenType.Float: return Convert.ToString(((JValue)value).Value, CultureInfo.InvariantCulture);
                case JTokenType.Array:
                case JTokenType.Object: return value.ToString(Newtonsoft.Json.Formatting.None);
                default: return Convert.ToString(((JValue)value).Value, CultureInfo.InvariantCulture);
            }
        }

        private static string[] PathOf(string path)
            => s_index.Replace(path ?? string.Empty, string.Empty).Split(new[] { '.' }, StringSplitOptions.RemoveEmptyEntries);
    }
}

namespace WelmeLio.Core.TextTable.TableReader.XMLTableReader
{
    /// <summary>
    /// Reads the record elements under the container element one at a time. A record's attributes
    /// and its child elements give the columns (nested elements "parent.child"); one row per record.
    /// </summary>
    public class XMLDataReader : IDisposable
    {
        private readonly XmlReader _reader;
        private readonly RecordPath _path;
        private readonly RecordSchema _schema = new RecordSchema();
        private readonly List<string> _elements = new List<string>();

        public XMLDataReader(TextReader reader, string containerPath, string elementName)
        {
            _reader = XmlReader.Create(reader, new XmlReaderSettings { IgnoreComments = true, IgnoreWhitespace = true, DtdProcessing = DtdProcessing.Ignore, CloseInput = false });
            _path = new RecordPath(containerPath, elementName);
        }

        public RecordTable Record { get; private set; }

        public bool Read()
        {
            Record = null;
            // A record read with XElement.ReadFrom leaves the reader on the node after it.
            bool moved = _reader.ReadState == ReadState.Interactive && _reader.NodeType != XmlNodeType.None && _lastWasRecord;
            _lastWasRecord = false;
            while (moved || _reader.Read())
            {
                moved = false;
                if (_reader.NodeType == XmlNodeType.EndElement)
                {
                    _elements.RemoveAt(_elements.Count - 1);
                    continue;
                }
                if (_reader.NodeType != XmlNodeType.Element)
                    continue;
                _elements.Add(_reader.LocalName);
                if (_path.MatchesXml(_elements.ToArray()))
                {
                    _elements.RemoveAt(_elements.Count - 1);
                    var element = (XElement)XNode.ReadFrom(_reader);
                    var row = new RecordRow();
                    Flatten(element, string.Empty, row, true);
                    Record = new RecordTable(_schema);
                    Record.Rows.Add(row);
                    _lastWasRecord = true;
                    return true;
                }
                if (_reader.IsEmptyElement)
                    _elements.RemoveAt(_elements.Count - 1);
            }
            return false;
        }

        private bool _lastWasRecord;

        public void Dispose() => _reader.Dispose();

        private void Flatten(XElement element, string prefix, RecordRow row, bool isRecord)
        {
            foreach (var attribute in element.Attributes().Where(attribute => !attribute.IsNamespaceDeclaration))
                row.Set(_schema.ColumnID(prefix + attribute.Name.LocalName), attribute.Value);
            var children = element.Elements().ToList();
            if (children.Count == 0)
            {
                if (!isRecord || !element.HasAttributes)
                    row.Set(_schema.ColumnID(isRecord ? element.Name.LocalName : prefix.TrimEnd('.')), element.Value);
                return;
            }
            foreach (var child in children)
            {
                if (child.HasElements || child.HasAttributes)
                    Flatten(child, prefix + child.Name.LocalName + ".", row, false);
                else
                    row.Set(_schema.ColumnID(prefix + child.Name.LocalName), child.Value);
            }
        }
    }
}
