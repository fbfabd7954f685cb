/*
 * Copies a schema field's name, nullability and key onto a data column the caller supplies, then
 * picks the column's storage type, size and scale from the field type. The column is changed in
 * place and also returned, so the call can be chained. The storage type starts as String, so time
 * fields, and any field type the switch does not list, stay String columns. Size and scale are
 * written only by cases that name them. In every other case the column keeps whatever values it
 * held before the call.
 */
using WelmeLio.Core.Data.Schema.Model;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Helper
{
    /// <summary>
    /// Converts a field object into a data column
    /// </summary>
    public static class ColumnConverter
    {
        /// <summary>
        /// Both arguments are read straight away with no null check, so neither may be null;
        /// reusing a column object can leave old size or scale values where a case does not
        /// overwrite them.
        /// </summary>
        public static DataColumn ToColumn(this Field fieldSource, DataColumn dataColumn)
        {
            dataColumn.Name = fieldSource.Name;
            // Setting String before the switch is what makes it the fallback type for every case
            // that leaves DataType alone and for unlisted field types.
            dataColumn.DataType = StorageType.String;
            dataColumn.AllowEmpty = fieldSource.AllowNull;
            dataColumn.Key = fieldSource.Key;
            switch (fieldSource.FieldType)
            {
                case WelmeLio.Core.Data.Schema.Shared.FieldType.String:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.UnicodeString:
                    // Text fields carry their declared length across; for example, a String field
                    // of Size 50 gives DataSize 50 and DataScale 0.
                    dataColumn.DataSize = fieldSource.Size;
                    dataColumn.DataScale = 0;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Single:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.StringNumber:
                    dataColumn.DataSize = fieldSource.Size;
                    dataColumn.DataScale = 1;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Double:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.LongDouble:
                    // Double types map to NumberDecimal, sized by numeric precision.
                    dataColumn.DataType = StorageType.NumberDecimal;
                    // DataScale is not assigned for these types, so it keeps the column's earlier
                    // value; only the Decimal group below copies NumericScale.
                    dataColumn.DataSize = fieldSource.NumericPrecision;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Decimal:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Money:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Numeric:
                    dataColumn.DataType = StorageType.NumberDecimal;
                    // Both precision and scale come from the field; for example, a Money field
                    // with precision 19 and scale 4 gives DataSize 19 and DataScale 4.
                    dataColumn.DataSize = fieldSource.NumericPrecision;
                    dataColumn.DataScale = fieldSource.NumericScale;
                    break;

                // Each integer pair gets a fixed DataSize regardless of the field's own Size, and
                // DataScale is left untouched.
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Int64:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.SmallDateTime:
                    dataColumn.DataType = StorageType.NumberInteger;
                    dataColumn.DataSize = 8;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Int32:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.BigInt:
                    dataColumn.DataType = StorageType.NumberInteger;
                    dataColumn.DataSize = 16;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Int16:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Int:
                    dataColumn.DataType = StorageType.NumberInteger;
                    dataColumn.DataSize = 32;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Int2:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.SmallInt:
                    dataColumn.DataType = StorageType.NumberInteger;
                    dataColumn.DataSize = 64;
                    break;

                case WelmeLio.Core.Data.Schema.Shared.FieldType.Time:
                case WelmeLio.Core.Data.Schema.Shared.FieldType.TimeOffset:
                    // Time fields stay String columns; only the scale is cleared, and DataSize
                    // keeps its previous value.
                    dataColumn.DataScale = null;
                    break;

                // Bool and Boolean differ only in the scale written (0 versus 1); Bit below clears
                // both size and scale.
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Bool:
                    dataColumn.DataType = StorageType.Bool;
                    dataColumn.DataSize = fieldSource.Size;
                    dataColumn.DataScale = 0;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Boolean:
                    dataColumn.DataType = StorageType.Bool;
                    dataColumn.DataSize = fieldSource.Size;
                    dataColumn.DataScale = 1;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Bit:
                    dataColumn.DataType = StorageType.Bool;
                    dataColumn.DataSize = null;
                    dataColumn.DataScale = null;
                    break;

                case WelmeLio.Core.Data.Schema.Shared.FieldType.Guid:
                    dataColumn.DataType = StorageType.Guid;
                    dataColumn.DataSize = fieldSource.Size;
                    dataColumn.DataScale = 0;
                    break;

                // Date and time types change only the storage type; size and scale are left as
                // they were.
                case WelmeLio.Core.Data.Schema.Shared.FieldType.DateTime:
                    dataColumn.DataType = StorageType.DateTimeIso8601;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.DateTimeOffset:
                    dataColumn.DataType = StorageType.DateTimeOffsetIso8601;
                    break;

                // The three binary kinds share StorageType.Binary and are told apart only by
                // DataSize values 0, 1 and 2.
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Binary:
                    dataColumn.DataType = StorageType.Binary;
                    dataColumn.DataSize = 0;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.VaryingBinary:
                    dataColumn.DataType = StorageType.Binary;
                    dataColumn.DataSize = 1;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.LongBinary:
                    dataColumn.DataType = StorageType.Binary;
                    dataColumn.DataSize = 2;
                    break;

                // Structured and custom types set only the storage type.
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Array:
                    dataColumn.DataType = StorageType.Array;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Record:
                    dataColumn.DataType = StorageType.Record;
                    break;
                case WelmeLio.Core.Data.Schema.Shared.FieldType.Custom:
                    dataColumn.DataType = StorageType.Custom;
                    break;
            }

            // This is the same instance that was passed in, not a copy.
            return dataColumn;
        }
    }
}
