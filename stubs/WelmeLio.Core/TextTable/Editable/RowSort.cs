// Stand-in for the vendor framework WelmeLio.Core (not available): the sort order of a table's rows
// (keys by column, the operators that add or toggle a key), a row comparer for duplicates and empty
// rows, and the reference to a block of rows.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant
{
    /// <summary>Sort direction; the short and misspelt names the code uses are the same values.</summary>
    public enum SortDirection
    {
        Ascending,
        Descending,
        Asc = Ascending,
        Decending = Descending
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared
{
    /// <summary>A run of <see cref="Count"/> rows starting at row <see cref="Index"/>.</summary>
    public class BlockRef
    {
        public BlockRef(int index, int count)
        {
            Index = index;
            Count = count;
        }

        public int Index { get; }

        public int Count { get; }
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation
{
    /// <summary>One sort key: a column and its direction.</summary>
    public class RowSortProperty
    {
        internal RowSortProperty(Column column, SortDirection direction)
        {
            Column = column;
            Direction = direction;
        }

        internal Column Column { get; }

        public SortDirection Direction { get; }
    }

    /// <summary>The sort keys of a row collection, first key first; fixed once made.</summary>
    public class RowSort
    {
        private readonly List<RowSortProperty> _keys;

        private RowSort(List<RowSortProperty> keys)
        {
            _keys = keys;
        }

        public RowSort(RowSortEditable sort)
            : this(new List<RowSortProperty>(sort.Keys))
        {
        }

        public static RowSort Empty { get; } = new RowSort(new List<RowSortProperty>());

        internal IReadOnlyList<RowSortProperty> Keys => _keys;

        /// <summary>The key on <paramref name="column"/> (matched by column ID), or null.</summary>
        public RowSortProperty this[Column column]
            => column == null ? null : _keys.Find(key => key.Column.ID == column.ID);

        public RowSort Clone() => new RowSort(new List<RowSortProperty>(_keys));

        /// <summary>Adds <paramref name="column"/> as the last key (ascending), or turns round its direction when it is a key already.</summary>
        public static RowSort operator +(RowSort sort, Column column)
        {
            var keys = new List<RowSortProperty>(sort?.Keys ?? Empty.Keys);
            int index = keys.FindIndex(key => key.Column.ID == column.ID);
            if (index < 0)
                keys.Add(new RowSortProperty(column, SortDirection.Ascending));
            else
                keys[index] = new RowSortProperty(column, Opposite(keys[index].Direction));
            return new RowSort(keys);
        }

        /// <summary>Sorts by <paramref name="column"/> alone: ascending, or turned round when it was the first key.</summary>
        public static RowSort operator %(RowSort sort, Column column)
        {
            var first = sort?.Keys.FirstOrDefault();
            var direction = first != null && first.Column.ID == column.ID ? Opposite(first.Direction) : SortDirection.Ascending;
            return new RowSort(new List<RowSortProperty> { new RowSortProperty(column, direction) });
        }

        /// <summary>Compares two rows by the keys: typed values for typed columns, else text in the current culture; empty cells first.</summary>
        internal int Compare(Row left, Row right)
        {
            foreach (var key in _keys)
            {
                int result = CompareCells(key.Column, left[key.Column], right[key.Column]);
                if (result != 0)
                    return key.Direction == SortDirection.Descending ? -result : result;
            }
            return 0;
        }

        private static int CompareCells(Column column, string left, string right)
        {
            bool leftEmpty = string.IsNullOrEmpty(left), rightEmpty = string.IsNullOrEmpty(right);
            if (leftEmpty || rightEmpty)
                return leftEmpty == rightEmpty ? 0 : (leftEmpty ? -1 : 1);
            if (column.SystemType != typeof(string))
            {
                var culture = CultureInfo.CurrentCulture;
                bool leftTyped = ColumnExtensions.TryParseValue(column.ColumnType, culture, left, out object leftValue);
                bool rightTyped = ColumnExtensions.TryParseValue(column.ColumnType, culture, right, out object rightValue);
                if (leftTyped && rightTyped)
                    return ((IComparable)leftValue).CompareTo(rightValue);
                if (leftTyped != rightTyped)
                    return leftTyped ? -1 : 1;
            }
            return string.Compare(left, right, StringComparison.CurrentCulture);
        }

        private static SortDirection Opposite(SortDirection direction)
            => direction == SortDirection.Descending ? SortDirection.Ascending : SortDirection.Descending;
    }

    /// <summary>Sort keys being put together before a <see cref="RowSort"/> is made of them.</summary>
    public class RowSortEditable
    {
        private readonly List<RowSortProperty> _keys;

        public RowSortEditable(RowSort sort)
        {
            _keys = new List<RowSortProperty>(sort?.Keys ?? RowSort.Empty.Keys);
        }

        internal IReadOnlyList<RowSortProperty> Keys => _keys;

        /// <summary>Adds <paramref name="column"/> as the last key; a column that is a key already keeps its place and takes the direction.</summary>
        public void AddBottom(Column column, SortDirection direction)
        {
            int index = _keys.FindIndex(key => key.Column.ID == column.ID);
            if (index < 0)
                _keys.Add(new RowSortProperty(column, direction));
            else
                _keys[index] = new RowSortProperty(column, direction);
        }
    }

    /// <summary>
    /// Reads the cells of chosen columns of a row for comparison: case folded unless matching case,
    /// and only letters and digits kept when ignoring symbols.
    /// </summary>
    public class RowAccessor
    {
        private readonly Column[] _columns;
        private readonly bool _matchCase;
        private readonly bool _ignoreSymbols;
        private readonly CultureInfo _culture;

        public RowAccessor(Column[] columns, bool matchCase, bool ignoreSymbols, CultureInfo culture)
        {
            _columns = columns ?? new Column[0];
            _matchCase = matchCase;
            _ignoreSymbols = ignoreSymbols;
            _culture = culture ?? CultureInfo.CurrentCulture;
        }

        /// <summary>True when no chosen cell of the row holds anything once compared as above.</summary>
        public bool IsRowEmpty(Row row) => _columns.All(column => Key(row, column).Length == 0);

        internal string[] Keys(Row row) => _columns.Select(column => Key(row, column)).ToArray();

        private string Key(Row row, Column column)
        {
            string value = row[column] ?? string.Empty;
            if (_ignoreSymbols)
            {
                var kept = new StringBuilder(value.Length);
                foreach (char character in value)
                    if (char.IsLetterOrDigit(character))
                        kept.Append(character);
                value = kept.ToString();
            }
            return _matchCase ? value : value.ToUpper(_culture);
        }
    }

    /// <summary>A row as a set key: two references are equal when their rows read the same through the accessor.</summary>
    public class RowCompRef
    {
        private readonly string[] _keys;

        public RowCompRef(RowAccessor accessor, Row row)
        {
            _keys = accessor.Keys(row);
        }

        public override bool Equals(object obj) => obj is RowCompRef other && _keys.SequenceEqual(other._keys, StringComparer.Ordinal);

        public override int GetHashCode()
        {
            unchecked
            {
                int hash = 17;
                foreach (var key in _keys)
                    hash = hash * 31 + StringComparer.Ordinal.GetHashCode(key);
                return hash;
            }
        }
    }
}
