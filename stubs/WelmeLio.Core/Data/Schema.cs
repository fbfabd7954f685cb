// Stand-in for the vendor framework WelmeLio.Core (not available): a database table schema
// (fields and their types) and the SQL Server text for names, values and field definitions.
using System;
using System.Collections.Generic;
using System.Globalization;
using WelmeLio.Core.Data.Schema.Interfaces;
using WelmeLio.Core.Data.Schema.Shared;

namespace WelmeLio.Core.Data.Schema.Shared
{
    public enum FieldType
    {
        String, UnicodeString, StringNumber, SmallText, MediumText, LargeText, Xml,
        Bool, Boolean, Bit, BooleanNumeric, BooleanOffOn, BooleanYesNo,
        TinyInt, SmallInt, Int, BigInt, Int2, Int16, Int32, Int64,
        Single, Float, Double, LongDouble, Decimal, Numeric, Money, Currency,
        Date, Time, TimeOffset, DateTime, SmallDateTime, DateTimeOffset,
        Guid, Binary, VaryingBinary, LongBinary, SmallBlob, MediumBlob, LargeBlob,
        Array, Record, Custom
    }

    /// <summary>The description of one field: name, type, size and flags.</summary>
    public class FieldRecord
    {
        public FieldRecord(string name, FieldType fieldType)
            : this(name, fieldType, null)
        {
        }

        public FieldRecord(string name, FieldType fieldType, int? size)
        {
            Name = name;
            FieldType = fieldType;
            Size = size;
            AllowNull = true;
        }

        public string Name { get; }
        public FieldType FieldType { get; }
        public int? Size { get; }
        public bool AllowNull { get; set; }
        public bool Key { get; set; }
        public int? NumericPrecision { get; set; }
        public int? NumericScale { get; set; }
    }

    /// <summary>A table's name and fields, in order.</summary>
    public class Table
    {
        public Table(string name, List<FieldRecord> fields)
        {
            Name = name;
            Fields = new List<IField>();
            for (int index = 0; index < fields.Count; index++)
                Fields.Add(new Model.Field(index, fields[index]));
        }

        public string Name { get; }

        public List<IField> Fields { get; }
    }
}

namespace WelmeLio.Core.Data.Schema.Interfaces
{
    public interface IField
    {
        int Ordinal { get; }
        string Name { get; }
        FieldType FieldType { get; }
        int? Size { get; }
        bool AllowNull { get; }
        bool Key { get; }
        int? NumericPrecision { get; }
        int? NumericScale { get; }
    }
}

namespace WelmeLio.Core.Data.Schema.Model
{
    public class Field : IField
    {
        private readonly FieldRecord _record;

        public Field(int ordinal, FieldRecord record)
        {
            Ordinal = ordinal;
            _record = record;
        }

        public int Ordinal { get; }
        public string Name => _record.Name;
        public FieldType FieldType => _record.FieldType;
        public int? Size => _record.Size;
        public bool AllowNull => _record.AllowNull;
        public bool Key => _record.Key;
        public int? NumericPrecision => _record.NumericPrecision;
        public int? NumericScale => _record.NumericScale;
    }
}

namespace WelmeLio.Core.Data.FactorySql
{
    /// <summary>SQL Server text: bracketed names, typed field definitions and literal values.</summary>
    public class SqlDataObjectFactory
    {
        public SqlFieldFormatter FormatterField { get; } = new SqlFieldFormatter();

        public SqlValueFormatter FormatterValue { get; } = new SqlValueFormatter();
    }

    public class SqlFieldFormatter
    {
        /// <summary>"a]b" gives "[a]]b]".</summary>
        public string ToName(string name) => "[" + (name ?? string.Empty).Replace("]", "]]") + "]";

        /// <summary>The type part of a column definition, such as "NVARCHAR(50) NOT NULL".</summary>
        public string FieldDefinition(IField field)
            => TypeName(field) + (field.AllowNull && !field.Key ? " NULL" : " NOT NULL");

        public string TypeName(IField field)
        {
            switch (field.FieldType)
            {
                case FieldType.SmallText: case FieldType.String: case FieldType.StringNumber:
                    return "NVARCHAR(" + (field.Size > 0 && field.Size <= 4000 ? field.Size.Value.ToString(CultureInfo.InvariantCulture) : "MAX") + ")";
                case FieldType.MediumText: case FieldType.LargeText: case FieldType.UnicodeString:
                    return "NVARCHAR(MAX)";
                case FieldType.Xml: return "XML";
                case FieldType.Bool: case FieldType.Boolean: case FieldType.Bit:
                case FieldType.BooleanNumeric: case FieldType.BooleanOffOn: case FieldType.BooleanYesNo:
                    return "BIT";
                case FieldType.TinyInt: return "TINYINT";
                case FieldType.SmallInt: case FieldType.Int2: case FieldType.Int16: return "SMALLINT";
                case FieldType.Int: case FieldType.Int32: return "INT";
                case FieldType.BigInt: case FieldType.Int64: return "BIGINT";
                case FieldType.Single: return "REAL";
                case FieldType.Float: case FieldType.Double: case FieldType.LongDouble: return "FLOAT";
                case FieldType.Decimal: case FieldType.Numeric:
                    return "DECIMAL(" + (field.NumericPrecision ?? 18).ToString(CultureInfo.InvariantCulture) + "," + (field.NumericScale ?? 0).ToString(CultureInfo.InvariantCulture) + ")";
                case FieldType.Money: case FieldType.Currency: return "MONEY";
                case FieldType.Date: return "DATE";
                case FieldType.Time: case FieldType.TimeOffset: return "TIME";
                case FieldType.DateTime: return "DATETIME2";
                case FieldType.SmallDateTime: return "SMALLDATETIME";
                case FieldType.DateTimeOffset: return "DATETIMEOFFSET";
                case FieldType.Guid: return "UNIQUEIDENTIFIER";
                case FieldType.Binary: return "BINARY(" + (field.Size > 0 && field.Size <= 8000 ? field.Size.Value.ToString(CultureInfo.InvariantCulture) : "8000") + ")";
                default: return "VARBINARY(MAX)";
            }
        }
    }

    public class SqlValueFormatter
    {
        /// <summary>A literal: NULL, a number as it is, text as N'...' with quotes doubled, dates in ISO form.</summary>
        public string ToValue(object value)
        {
            switch (value)
            {
                case null: return "NULL";
                case string text: return "N'" + text.Replace("'", "''") + "'";
                case bool flag: return flag ? "1" : "0";
                case DateTime date: return "'" + date.ToString("yyyy-MM-dd'T'HH:mm:ss.fff", CultureInfo.InvariantCulture) + "'";
                case DateTimeOffset date: return "'" + date.ToString("yyyy-MM-dd'T'HH:mm:ss.fffzzz", CultureInfo.InvariantCulture) + "'";
                case Guid guid: return "'" + guid.ToString("D") + "'";
                case byte[] bytes: return "0x" + BitConverter.ToString(bytes).Replace("-", string.Empty);
                case IFormattable number: return number.ToString(null, CultureInfo.InvariantCulture);
                default: return "N'" + value.ToString().Replace("'", "''") + "'";
            }
        }
    }
}
