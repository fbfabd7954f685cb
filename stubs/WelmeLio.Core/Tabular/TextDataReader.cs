// Stand-in for the vendor framework WelmeLio.Core (not available): reads delimited text record by
// record through a cell parser, with an optional header row and skipped leading lines.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;

namespace WelmeLio.Core.TextTable.TableReader.TabularParser
{
    /// <summary>A column heading read from the text (or made up when the text has none).</summary>
    public class TextHeader
    {
        public TextHeader(int index, string name)
        {
            Index = index;
            Name = name;
        }

        public int Index { get; }

        public string Name { get; }
    }

    public class TextDataReader : IDisposable
    {
        private readonly TextReader _reader;
        private readonly ICellParser _parser;
        private readonly List<string> _current = new List<string>();
        private readonly Dictionary<LineBreak.Format, int> _recordBreaks = new Dictionary<LineBreak.Format, int>();
        private List<string> _pending;
        private LineBreak.Format? _cellBreak;

        public TextDataReader(TextReader reader, ICellParser parser, bool hasHeader)
            : this(reader, parser, hasHeader, 0)
        {
        }

        /// <summary>
        /// Skips <paramref name="linesToSkip"/> lines (kept in <see cref="SkippedLines"/>), then reads
        /// the header row, or without one looks at the first row to name its columns "Column1"...
        /// </summary>
        public TextDataReader(TextReader reader, ICellParser parser, bool hasHeader, int linesToSkip)
        {
            _reader = reader;
            _parser = parser;
            var skipped = new List<string>();
            for (int index = 0; index < linesToSkip; index++)
            {
                var line = reader.ReadLine();
                if (line == null)
                    break;
                skipped.Add(line);
            }
            SkippedLines = skipped.ToArray();
            Headers = new List<TextHeader>();
            var first = new List<string>();
            if (!ReadParsed(first))
                return;
            if (hasHeader)
            {
                for (int index = 0; index < first.Count; index++)
                    Headers.Add(new TextHeader(index, first[index]));
            }
            else
            {
                for (int index = 0; index < first.Count; index++)
                    Headers.Add(new TextHeader(index, "Column" + (index + 1)));
                _pending = first;
            }
        }

        public List<TextHeader> Headers { get; }

        public string[] SkippedLines { get; }

        /// <summary>Cells of the current record.</summary>
        public int FieldCount => _current.Count;

        public string this[int index] => index >= 0 && index < _current.Count ? _current[index] : null;

        /// <summary>True when the text ended with a line break after its last record.</summary>
        public bool HadTrailingLine { get; private set; }

        public bool Read()
        {
            if (_pending != null)
            {
                _current.Clear();
                _current.AddRange(_pending);
                _pending = null;
                return true;
            }
            return ReadParsed(_current);
        }

        /// <summary>A copy of the current record's cells.</summary>
        public List<string> GetValues() => new List<string>(_current);

        /// <summary>The record break used most, and the break seen inside cells (the record break when none).</summary>
        public void EstimateLineBreaks(out LineBreak.Format recordSeparator, out LineBreak.Format fieldSeparator)
        {
            recordSeparator = _recordBreaks.Count == 0 ? LineBreak.Format.CRLF : _recordBreaks.OrderByDescending(pair => pair.Value).First().Key;
            fieldSeparator = _cellBreak ?? recordSeparator;
        }

        public void Dispose() { }

        private bool ReadParsed(List<string> cells)
        {
            if (!_parser.ReadRecord(_reader, cells))
                return false;
            var recordBreak = _parser.RecordBreak;
            HadTrailingLine = recordBreak.HasValue && _reader.Peek() < 0;
            if (recordBreak.HasValue)
                _recordBreaks[recordBreak.Value] = _recordBreaks.TryGetValue(recordBreak.Value, out int count) ? count + 1 : 1;
            if (_cellBreak == null)
                _cellBreak = _parser.CellBreak;
            return true;
        }
    }
}
