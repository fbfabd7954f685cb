// Stand-in for the vendor framework WelmeLio.Core (not available): a typed column of a text table
// and the collection that numbers and orders the columns.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.TextStore.Interface;

namespace WelmeLio.Core.TextTable.Storage.Shared.Storage
{
    public class DataColumn : IDataColumn
    {
        private readonly IDataColumnCollection _owner;

        public DataColumn(IDataColumnCollection owner)
        {
            _owner = owner;
            ID = (owner as IColumnIDSource)?.NextColumnID() ?? 0;
            Name = string.Empty;
            DataType = StorageType.Unknown;
            AllowEmpty = true;
        }

        /// <summary>Copies <paramref name="column"/>; with <paramref name="newID"/> false the copy keeps its ID (a shadow copy).</summary>
        public DataColumn(IDataColumnCollection owner, IColumnEx column, bool newID)
        {
            _owner = owner;
            ID = newID ? ((owner as IColumnIDSource)?.NextColumnID() ?? 0) : column.ID;
            Name = column.Name;
            if (column is IDatum datum)
            {
                DataType = datum.DataType;
                DataSize = datum.DataSize;
                DataScale = datum.DataScale;
                AllowEmpty = datum.AllowEmpty;
                Key = datum.Key;
            }
            else
            {
                DataType = StorageType.String;
                AllowEmpty = true;
            }
        }

        /// <summary>Reads a column written by <see cref="Write"/>.</summary>
        public DataColumn(IDataColumnCollection owner, BinaryReader reader)
        {
            _owner = owner;
            ID = reader.ReadUInt32();
            Name = reader.ReadString();
            DataType = (StorageType)reader.ReadInt32();
            DataSize = ReadNullable(reader);
            DataScale = ReadNullable(reader);
            AllowEmpty = reader.ReadBoolean();
            Key = reader.ReadBoolean();
        }

        public uint ID { get; internal set; }

        public string Name { get; set; }

        public int Ordinal
        {
            get
            {
                if (_owner == null)
                    return -1;
                for (int index = 0; index < _owner.Count; index++)
                    if (ReferenceEquals(_owner[index], this))
                        return index;
                return -1;
            }
        }

        public StorageType DataType { get; set; }

        public int? DataSize { get; set; }

        public int? DataScale { get; set; }

        public bool AllowEmpty { get; set; }

        public bool Key { get; set; }

        public Type SystemType => DataTypeToSystemType(DataType);

        public void Write(BinaryWriter writer)
        {
            writer.Write(ID);
            writer.Write(Name ?? string.Empty);
            writer.Write((int)DataType);
            WriteNullable(writer, DataSize);
            WriteNullable(writer, DataScale);
            writer.Write(AllowEmpty);
            writer.Write(Key);
        }

        public override string ToString() => Name;

        internal static Type DataTypeToSystemType(StorageType dataType)
        {
            switch (dataType)
            {
                case StorageType.Bool:
                case StorageType.Boolean: return typeof(bool);
                case StorageType.Int32:
                case StorageType.IntegerAuto: return typeof(int);
                case StorageType.NumberInteger: return typeof(long);
                case StorageType.NumberDecimal:
                case StorageType.Decimal:
                case StorageType.Numeric:
                case StorageType.Money:
                case StorageType.Currency: return typeof(decimal);
                case StorageType.Date:
                case StorageType.DateTime:
                case StorageType.DateTimeIso8601: return typeof(DateTime);
                case StorageType.DateTimeOffsetIso8601: return typeof(DateTimeOffset);
                case StorageType.Time:
                case StorageType.TimeSpan: return typeof(TimeSpan);
                case StorageType.Guid:
                case StorageType.UniqueIdentifier: return typeof(Guid);
                case StorageType.Binary:
                case StorageType.Blob: return typeof(byte[]);
                default: return typeof(string);
            }
        }

        private static int? ReadNullable(BinaryReader reader) => reader.ReadBoolean() ? reader.ReadInt32() : (int?)null;

        private static void WriteNullable(BinaryWriter writer, int? value)
        {
            writer.Write(value.HasValue);
            if (value.HasValue)
                writer.Write(value.Value);
        }
    }

    /// <summary>Hands out column IDs that are unique within one collection.</summary>
    internal interface IColumnIDSource
    {
        uint NextColumnID();
    }

    /// <remarks>Enumerates as <see cref="IDataColumn"/> for LINQ; foreach gives <typeparamref name="TColumn"/>.</remarks>
    public class DataColumnCollection<TColumn> : IDataColumnCollection, IColumnIDSource
        where TColumn : DataColumn
    {
        private readonly List<TColumn> _columns = new List<TColumn>();
        private readonly ITextEntityFactory _factory;
        private uint _lastID;

        public DataColumnCollection(ITextEntityFactory factory)
        {
            _factory = factory;
        }

        public int Count => _columns.Count;

        public TColumn this[int index] => _columns[index];

        IDataColumn IDataColumnCollection.this[int index] => _columns[index];

        uint IColumnIDSource.NextColumnID() => ++_lastID;

        public bool IsIndexInRange(int index) => index >= 0 && index < _columns.Count;

        /// <summary>Adds a new column with its own ID.</summary>
        public TColumn Add(string name, StorageType? dataType = null)
        {
            var column = (TColumn)_factory.CreateColumn(this);
            column.Name = name;
            if (dataType.HasValue)
                column.DataType = dataType.Value;
            _columns.Add(column);
            return column;
        }

        public void Add(TColumn column)
        {
            Register(column);
            _columns.Add(column);
        }

        public TColumn Insert(int index, string name)
        {
            var column = (TColumn)_factory.CreateColumn(this);
            column.Name = name;
            _columns.Insert(index, column);
            return column;
        }

        public TColumn Insert(int index, TColumn column)
        {
            Register(column);
            _columns.Insert(index, column);
            return column;
        }

        /// <summary>Inserts a copy of <paramref name="source"/> under a new name and a new ID.</summary>
        public TColumn InsertNewCopy(int index, string name, TColumn source)
        {
            var column = (TColumn)_factory.CreateColumn(this, source);
            column.ID = ++_lastID;
            column.Name = name;
            _columns.Insert(index, column);
            return column;
        }

        /// <summary>
        /// Adds a copy that keeps the column's ID, so rows of the source can be read through it. ID 0
        /// (the first column of an editable table) is kept too unless a column here has it already.
        /// </summary>
        public TColumn AddShadowCopy(IColumnEx column, string name = null)
        {
            var copy = (TColumn)_factory.CreateColumn(this, column);
            if (name != null)
                copy.Name = name;
            if (copy.ID != 0 || FindIDIndex(0) >= 0)
                Register(copy);
            _columns.Add(copy);
            return copy;
        }

        public void AddShadowCopy(IEnumerable<IDataColumn> columns)
        {
            foreach (var column in columns.ToList())
                AddShadowCopy(column);
        }

        public bool Contains(string name) => IndexOf(name) >= 0;

        public int IndexOf(string name) => _columns.FindIndex(column => string.Equals(column.Name, name, StringComparison.Ordinal));

        public int IndexOf(TColumn column) => _columns.IndexOf(column);

        public int IndexOf(Predicate<TColumn> match) => _columns.FindIndex(match);

        public int FindIDIndex(uint columnID) => _columns.FindIndex(column => column.ID == columnID);

        public TColumn FindID(uint columnID) => _columns.Find(column => column.ID == columnID);

        public bool ContainsID(uint columnID) => FindIDIndex(columnID) >= 0;

        /// <summary>Moves a column to <paramref name="index"/>, counted as it stands before the move.</summary>
        public void MoveTo(TColumn column, int index)
        {
            int current = _columns.IndexOf(column);
            if (current < 0)
                return;
            _columns.RemoveAt(current);
            index = Math.Max(0, Math.Min(index, _columns.Count));
            _columns.Insert(index, column);
        }

        public bool Remove(TColumn column) => _columns.Remove(column);

        public void RemoveAt(int index) => _columns.RemoveAt(index);

        public void RemoveAll(IEnumerable<TColumn> columns)
        {
            foreach (var column in columns.ToList())
                _columns.Remove(column);
        }

        public void Clear() => _columns.Clear();

        public List<TColumn>.Enumerator GetEnumerator() => _columns.GetEnumerator();

        IEnumerator<IDataColumn> IEnumerable<IDataColumn>.GetEnumerator() => _columns.Cast<IDataColumn>().GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _columns.GetEnumerator();

        private void Register(TColumn column)
        {
            if (column.ID == 0)
                column.ID = ++_lastID;
            else if (column.ID > _lastID)
                _lastID = column.ID;
        }
    }
}
