// Stand-in for the vendor framework WelmeLio.Core (not available): the columns of the editable text
// table, their text types and the conversion of cell text to typed values.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant
{
    /// <summary>The kind of text a column holds.</summary>
    public enum TextType
    {
        String,
        Normal = String,
        Text,
        Character,
        Enum,
        Boolean,
        Integer,
        Number,
        Float,
        Double,
        Date,
        Time,
        DateTime,
        Variable
    }

    public enum HAlignment
    {
        Left,
        Center,
        Centre = Center,
        Right
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable
{
    /// <summary>A column of the editable table; rows keep their cells by the column's ID.</summary>
    public class Column : IColumnEx
    {
        internal Column(ColumnCollection owner, uint id, string name)
        {
            Owner = owner;
            ID = id;
            Name = name ?? string.Empty;
        }

        public uint ID { get; }

        public string Name { get; set; }

        public TextType ColumnType { get; set; }

        /// <summary>The storage type the column's cells are meant as (the cleaning engine's type).</summary>
        public StorageType DataType { get; set; } = StorageType.String;

        /// <summary>Position in its collection, -1 when it is in none.</summary>
        public int Ordinal => Owner?.IndexOf(this) ?? -1;

        /// <summary>The .NET type a cell converts to for <see cref="ColumnType"/>.</summary>
        public Type SystemType => ColumnExtensions.ToSystemType(ColumnType);

        internal ColumnCollection Owner { get; set; }

        /// <summary>Moves the column to <paramref name="index"/> in its collection.</summary>
        public void MoveItemTo(int index) => Owner?.Move(this, index);

        /// <summary>Converts a cell value to <see cref="SystemType"/> (text read in the invariant culture); null stays null.</summary>
        public ConversionResult TryConvertType(object value, out object result)
        {
            result = null;
            if (value == null)
                return ConversionResult.Success;
            if (SystemType.IsInstanceOfType(value))
            {
                result = value;
                return ConversionResult.Success;
            }
            string text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (text.Length == 0 && SystemType != typeof(string))
                return ConversionResult.Success;
            return ColumnExtensions.TryParseValue(ColumnType, CultureInfo.InvariantCulture, text, out result)
                ? ConversionResult.Success
                : ConversionResult.Failed;
        }

        public override string ToString() => Name;
    }

    /// <summary>The columns of a table in order; hands out the column IDs (0, 1, 2... in the order made).</summary>
    public class ColumnCollection : IColumnCollection
    {
        private readonly List<Column> _columns = new List<Column>();
        private uint _nextID;

        /// <summary>Raised when columns are added, removed or moved.</summary>
        public event ColumnChangeEventHandler ColumnChange;

        public int Count => _columns.Count;

        public Column this[int index] => _columns[index];

        public Column Add(string name) => Insert(_columns.Count, name);

        /// <summary>Adds a column of the given text type.</summary>
        public Column Add(string name, TextType columnType)
        {
            var column = Add(name);
            column.ColumnType = columnType;
            return column;
        }

        public Column Insert(int index, string name) => InsertExisting(index, new Column(this, _nextID++, name));

        /// <summary>Inserts at <paramref name="index"/> a column with the ID, name and (for a typed column) storage type of <paramref name="column"/>.</summary>
        public Column InsertCopy(int index, IColumnEx column)
        {
            var copy = new Column(this, column.ID, column.Name);
            if (column is IDatum datum)
                copy.DataType = datum.DataType;
            if (copy.ID >= _nextID)
                _nextID = copy.ID + 1;
            return InsertExisting(index, copy);
        }

        /// <summary>
        /// Adds a column named <paramref name="prefix"/>, or, when that name is taken, the prefix and the
        /// first number not yet used ("X1", "X2"...).
        /// </summary>
        public Column AddNextName(string prefix)
        {
            if (IndexOf(prefix) < 0)
                return Add(prefix);
            int number = 1;
            while (IndexOf(prefix + number) >= 0)
                number++;
            return Add(prefix + number);
        }

        /// <summary>Adds a copy of <paramref name="column"/> that keeps its ID, so rows filled through it read back through either.</summary>
        public Column AddCopy(Column column)
        {
            var copy = new Column(this, column.ID, column.Name) { ColumnType = column.ColumnType, DataType = column.DataType };
            if (copy.ID >= _nextID)
                _nextID = copy.ID + 1;
            return InsertExisting(_columns.Count, copy);
        }

        /// <summary>Adds copies (same IDs) of every column of <paramref name="columns"/>.</summary>
        public void AddCopy(IColumnCollection columns)
        {
            foreach (var column in ToList(columns))
                AddCopy(column);
        }

        /// <summary>Brings the set in line with <paramref name="columns"/>: a column with a known ID takes its name and type, others are added.</summary>
        public void AddSync(IColumnCollection columns)
        {
            foreach (var column in ToList(columns))
            {
                var existing = FindID(column.ID);
                if (existing == null)
                {
                    AddCopy(column);
                }
                else
                {
                    existing.Name = column.Name;
                    existing.ColumnType = column.ColumnType;
                }
            }
        }

        public Column FindID(uint columnID) => _columns.Find(column => column.ID == columnID);

        public int IndexOf(Column column) => _columns.IndexOf(column);

        public int IndexOf(string name) => _columns.FindIndex(column => string.Equals(column.Name, name, StringComparison.Ordinal));

        public bool IsIndexInRange(int index) => index >= 0 && index < _columns.Count;

        public bool Remove(Column column)
        {
            int index = _columns.IndexOf(column);
            if (index < 0)
                return false;
            _columns.RemoveAt(index);
            column.Owner = null;
            Owner?.Record(new ColumnRemoved(this, index, column));
            ColumnChange?.Invoke(this, new ColumnChangeEventArgs(ColumnChangeType.Delete));
            return true;
        }

        public void Clear()
        {
            for (int index = _columns.Count - 1; index >= 0; index--)
            {
                var column = _columns[index];
                _columns.RemoveAt(index);
                column.Owner = null;
                Owner?.Record(new ColumnRemoved(this, index, column));
            }
            ColumnChange?.Invoke(this, new ColumnChangeEventArgs(ColumnChangeType.Clear));
        }

        /// <summary>The table these columns belong to (null for a free column set); its edit capture records the changes.</summary>
        internal Table Owner { get; set; }

        /// <summary>Puts <paramref name="column"/> (new, or one removed before) in at <paramref name="index"/>.</summary>
        internal Column InsertExisting(int index, Column column)
        {
            _columns.Insert(index, column);
            column.Owner = this;
            Owner?.Record(new ColumnInserted(this, column));
            ColumnChange?.Invoke(this, new ColumnChangeEventArgs(ColumnChangeType.Insert));
            return column;
        }

        internal void Move(Column column, int index)
        {
            int oldIndex = _columns.IndexOf(column);
            index = Math.Max(0, Math.Min(index, _columns.Count - 1));
            if (oldIndex < 0 || oldIndex == index)
                return;
            _columns.RemoveAt(oldIndex);
            _columns.Insert(index, column);
            Owner?.Record(new ColumnMoved(column, oldIndex));
            ColumnChange?.Invoke(this, new ColumnChangeEventArgs(ColumnChangeType.MOVE));
        }

        /// <summary>Marks the start of a batch of column changes; each change is still reported as it happens.</summary>
        public void BeginEdit()
        {
        }

        public void EndEdit()
        {
        }

        public IEnumerator<Column> GetEnumerator() => _columns.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _columns.GetEnumerator();

        private static List<Column> ToList(IColumnCollection columns) => columns == null ? new List<Column>() : new List<Column>(columns);
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions
{
    public static class ColumnExtensions
    {
        public static Type ToSystemType(TextType textType)
        {
            switch (textType)
            {
                case TextType.Boolean: return typeof(bool);
                case TextType.Integer: return typeof(long);
                case TextType.Number: return typeof(decimal);
                case TextType.Float:
                case TextType.Double: return typeof(double);
                case TextType.Date:
                case TextType.Time:
                case TextType.DateTime: return typeof(DateTime);
                default: return typeof(string);
            }
        }

        /// <summary>Parses <paramref name="text"/> as a value of <paramref name="textType"/> in <paramref name="culture"/> (dates and times give a DateTime).</summary>
        public static bool TryParseValue(TextType textType, CultureInfo culture, string text, out object value)
        {
            value = null;
            if (text == null)
                return false;
            culture = culture ?? CultureInfo.CurrentCulture;
            string trimmed = text.Trim();
            switch (textType)
            {
                case TextType.Boolean:
                    if (bool.TryParse(trimmed, out bool flag)) { value = flag; return true; }
                    if (trimmed == "1" || trimmed == "0") { value = trimmed == "1"; return true; }
                    return false;
                case TextType.Integer:
                    if (long.TryParse(trimmed, NumberStyles.Integer | NumberStyles.AllowThousands, culture, out long whole)) { value = whole; return true; }
                    return false;
                case TextType.Number:
                    if (decimal.TryParse(trimmed, NumberStyles.Number, culture, out decimal number)) { value = number; return true; }
                    return false;
                case TextType.Float:
                case TextType.Double:
                    if (double.TryParse(trimmed, NumberStyles.Float | NumberStyles.AllowThousands, culture, out double real)) { value = real; return true; }
                    return false;
                case TextType.Date:
                case TextType.Time:
                case TextType.DateTime:
                    if (DateTime.TryParse(trimmed, culture, DateTimeStyles.AllowWhiteSpaces, out DateTime moment)) { value = moment; return true; }
                    return false;
                default:
                    value = text;
                    return true;
            }
        }
    }
}
