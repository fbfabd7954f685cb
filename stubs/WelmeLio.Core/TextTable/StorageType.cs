// Stand-in for the vendor framework WelmeLio.Core (not available): data types of a text-table column.
namespace WelmeLio.Core.TextTable.Storage.Shared.Constants
{
    public enum StorageType
    {
        Unknown,
        String,
        Bool,
        Boolean,
        Int32,
        IntegerAuto,
        NumberInteger,
        NumberDecimal,
        Decimal,
        Numeric,
        Money,
        Currency,
        Date,
        Time,
        DateTime,
        DateTimeIso8601,
        DateTimeOffsetIso8601,
        TimeSpan,
        Guid,
        UniqueIdentifier,
        Binary,
        Blob,
        Xml,
        Array,
        Record,
        Custom,
        Integer,
        Float
    }

    /// <summary>
    /// Outcome of converting a text value to a column's type. None (no fault) and Success are one
    /// value: callers test both "!= None" and "!= Success" for a failed conversion.
    /// </summary>
    public enum ConversionResult
    {
        None = 0,
        Success = None,
        /// <summary>The value could not be converted.</summary>
        Failed
    }
}
