// Stand-in for the vendor framework WelmeLio.Core (not available): cell IDs, column type defaults
// and conversion of cell text to typed values.
using System;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace WelmeLio.Core.TextTable.Storage.Shared.Helper
{
    public static class CellHelper
    {
        /// <summary>One ID for a cell: the row ID in the high bits, the column ID in the low 24.</summary>
        public static ulong MakeCellID(uint columnID, ulong rowID) => (rowID << 24) | (columnID & 0xFFFFFF);
    }

    public static class DatumHelper
    {
        public static Type ColumnTypeToSystemType(IDatum datum) => DataColumn.DataTypeToSystemType(datum.DataType);

        /// <summary>Size and scale a new column of this type starts with: decimals 18,2; other types none.</summary>
        public static void DefaultSizeScale(IDatum datum)
        {
            switch (datum.DataType)
            {
                case StorageType.Decimal:
                case StorageType.Numeric:
                case StorageType.NumberDecimal:
                case StorageType.Money:
                case StorageType.Currency:
                    datum.DataSize = 18;
                    datum.DataScale = 2;
                    break;
                default:
                    datum.DataSize = null;
                    datum.DataScale = null;
                    break;
            }
        }

        /// <summary>Keeps size and scale in range: neither below 0, a decimal's scale not above its size.</summary>
        public static void CheckSizeScale(IDatum datum)
        {
            if (datum.DataSize < 0)
                datum.DataSize = 0;
            if (datum.DataScale < 0)
                datum.DataScale = 0;
            if (datum.DataSize.HasValue && datum.DataScale > datum.DataSize && DataColumn.DataTypeToSystemType(datum.DataType) == typeof(decimal))
                datum.DataScale = datum.DataSize;
        }
    }

    public static class DatumConversions
    {
        /// <summary>Parses <paramref name="text"/> as the type's value in <paramref name="culture"/>.</summary>
        public static bool TryParseValueF(StorageType dataType, CultureInfo culture, string text, out object value)
        {
            value = null;
            if (text == null)
                return false;
            var type = DataColumn.DataTypeToSystemType(dataType);
            var styles = NumberStyles.Number;
            if (type == typeof(string)) { value = text; return true; }
            if (type == typeof(bool))
            {
                if (bool.TryParse(text.Trim(), out var flag)) { value = flag; return true; }
                var lower = text.Trim().ToLowerInvariant();
                if (lower == "yes" || lower == "y" || lower == "1") { value = true; return true; }
                if (lower == "no" || lower == "n" || lower == "0") { value = false; return true; }
                return false;
            }
            if (type == typeof(int)) { if (int.TryParse(text, styles, culture, out var number)) { value = number; return true; } return false; }
            if (type == typeof(long)) { if (long.TryParse(text, styles, culture, out var number)) { value = number; return true; } return false; }
            if (type == typeof(decimal)) { if (decimal.TryParse(text, styles | NumberStyles.AllowCurrencySymbol, culture, out var number)) { value = number; return true; } return false; }
            if (type == typeof(DateTime)) { if (DateTime.TryParse(text, culture, DateTimeStyles.None, out var date)) { value = date; return true; } return false; }
            if (type == typeof(DateTimeOffset)) { if (DateTimeOffset.TryParse(text, culture, DateTimeStyles.None, out var date)) { value = date; return true; } return false; }
            if (type == typeof(TimeSpan)) { if (TimeSpan.TryParse(text, culture, out var time)) { value = time; return true; } return false; }
            if (type == typeof(Guid)) { if (Guid.TryParse(text, out var guid)) { value = guid; return true; } return false; }
            if (type == typeof(byte[]))
            {
                try { value = Convert.FromBase64String(text); return true; }
                catch (FormatException) { return false; }
            }
            value = text;
            return true;
        }

        /// <summary>Converts a value to the datum's type (invariant culture); empty text gives null for any type but text.</summary>
        public static ConversionResult TryConvertType(IDatum datum, object value, out object result)
        {
            result = null;
            if (value == null)
                return ConversionResult.Success;
            var type = DataColumn.DataTypeToSystemType(datum.DataType);
            if (type.IsInstanceOfType(value)) { result = value; return ConversionResult.Success; }
            var text = Convert.ToString(value, CultureInfo.InvariantCulture);
            if (type != typeof(string) && string.IsNullOrWhiteSpace(text))
                return ConversionResult.Success;
            return TryParseValueF(datum.DataType, CultureInfo.InvariantCulture, text, out result) ? ConversionResult.Success : ConversionResult.Failed;
        }
    }
}

namespace WelmeLio.Core.TextTable.Storage.DataStore.Interface
{
    /// <summary>A row known by its ID.</summary>
    public interface IDataRow
    {
        ulong ID { get; }
    }
}
