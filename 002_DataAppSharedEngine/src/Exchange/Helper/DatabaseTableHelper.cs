/*
 * Converts storage column descriptions into schema field records for creating database tables.
 * ToDataTable maps a whole collection into a Table, and ToField maps one column into a Field
 * carrying its ordinal. Both name fields the same way, and CreateField picks the field type, size,
 * precision, nullability and key flag.
 */
using System.Collections.Generic;


using WelmeLio.Core.Data.Schema.Model;
using WelmeLio.Core.Data.Schema.Shared;
using WelmeLio.Core.TextTable.Storage.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Exchange.Helper {

	public static class DatabaseTableHelper {

		public static Table ToDataTable(string tableName, IDataColumnCollection columnCollection) {
			List<FieldRecord> lstFields = new List<FieldRecord>();

			foreach (IDataColumn column in columnCollection) {
				string columnName = CreateFieldName(column);

				lstFields.Add(CreateField(column, columnName));
			}

			return new Table(tableName, lstFields);
		}

		public static Field ToField(IDataColumn column) {
			string columnName = CreateFieldName(column);

			FieldRecord fieldRecord = CreateField(column, columnName);

			return new Field(column.Ordinal, fieldRecord);
		}

		/// <summary>
		/// Unlike DataColumnCollectionHelper.CreateFieldName, the name is used as given and only a
		/// blank name is replaced: ordinal 4 gives Column_4.
		/// </summary>
		private static string CreateFieldName(IDataColumn column) {
			string fieldName;
			if (string.IsNullOrWhiteSpace(column.Name)) {
				fieldName = $"Column_{column.Ordinal}";
			} else {
				fieldName = column.Name;
			}

			return fieldName;
		}

		private static FieldRecord CreateField(IDatum column, string columnName) {
			FieldRecord fieldRecord;

			// Blob and String share one rule. No DataSize and no DataScale gives the large type;
			// no DataSize with a DataScale gives the medium type without a size; a DataScale of 1
			// gives the medium type with the size; any other scale gives the small type with the
			// size. For example, String with size 50 and no scale gives SmallText(50).
			switch (column.DataType) {
				case StorageType.Blob: {
						if (column.DataSize == null) {
							if (column.DataScale == null) {
								fieldRecord = new FieldRecord(columnName, FieldType.LargeBlob);
							} else {
								fieldRecord = new FieldRecord(columnName, FieldType.MediumBlob);
							}
						} else if (column.DataScale == 1) {
							fieldRecord = new FieldRecord(columnName, FieldType.MediumBlob, column.DataSize);
						} else {
							fieldRecord = new FieldRecord(columnName, FieldType.SmallBlob, column.DataSize);
						}
						break;
					}
				case StorageType.Date: {
						fieldRecord = new FieldRecord(columnName, FieldType.Date);
						break;
					}
				case StorageType.DateTime: {
						fieldRecord = new FieldRecord(columnName, FieldType.DateTime);
						break;
					}
				case StorageType.Boolean: {
						// DataSize picks the stored form: 0 gives off/on, 2 gives yes/no, and 1,
						// null or any other value gives numeric.
						switch (column.DataSize ?? 1) {
							case 0:
								fieldRecord = new FieldRecord(columnName, FieldType.BooleanOffOn);
								break;

							case 1:
							default:
								fieldRecord = new FieldRecord(columnName, FieldType.BooleanNumeric);
								break;

							case 2:
								fieldRecord = new FieldRecord(columnName, FieldType.BooleanYesNo);
								break;
						}
						break;
					}
				case StorageType.Currency: {
						fieldRecord = new FieldRecord(columnName, FieldType.Currency);
						break;
					}
				case StorageType.Numeric: {
						// DataSize chooses the integer width from 8, 16, 32 and 64. Null, or an
						// unlisted size such as 24, falls through to Int.
						switch (column.DataSize ?? 32) {
							case 8:
								fieldRecord = new FieldRecord(columnName, FieldType.TinyInt);
								break;

							case 16:
								fieldRecord = new FieldRecord(columnName, FieldType.SmallInt);
								break;

							case 32:
							default:
								fieldRecord = new FieldRecord(columnName, FieldType.Int);
								break;

							case 64:
								fieldRecord = new FieldRecord(columnName, FieldType.BigInt);
								break;
						}
						break;
					}
				case StorageType.Decimal: {
						// A null or zero DataSize gives Float; any other size gives Double with
						// the size as its precision.
						if ((column.DataSize ?? 0) == 0) {
							fieldRecord = new FieldRecord(columnName, FieldType.Float);
						} else {
							fieldRecord = new FieldRecord(columnName, FieldType.Double) {
								NumericPrecision = column.DataSize
							};
						}
						break;
					}
				case StorageType.Money: {
						// Decimal is used only when size and scale are both non-zero: 19 and 4
						// give Decimal(19,4). A missing or zero value in either gives Money.
						if ((column.DataSize ?? 0) == 0 || (column.DataScale ?? 0) == 0) {
							fieldRecord = new FieldRecord(columnName, FieldType.Money);
						} else {
							fieldRecord = new FieldRecord(columnName, FieldType.Decimal) {
								NumericPrecision = column.DataSize,
								NumericScale = column.DataScale
							};
						}
						break;
					}
				case StorageType.UniqueIdentifier: {
						fieldRecord = new FieldRecord(columnName, FieldType.Guid);
						break;
					}
				case StorageType.Time: {
						fieldRecord = new FieldRecord(columnName, FieldType.Time);
						break;
					}
				case StorageType.Xml: {
						fieldRecord = new FieldRecord(columnName, FieldType.Xml);
						break;
					}
				case StorageType.String:
				default: {
						if (column.DataSize == null) {
							if (column.DataScale == null) {
								fieldRecord = new FieldRecord(columnName, FieldType.LargeText);
							} else {
								fieldRecord = new FieldRecord(columnName, FieldType.MediumText);
							}
						} else if (column.DataScale == 1) {
							fieldRecord = new FieldRecord(columnName, FieldType.MediumText, column.DataSize);
						} else {
							fieldRecord = new FieldRecord(columnName, FieldType.SmallText, column.DataSize);
						}
						break;
					}
			}

			// Applied after the switch so every type carries the column's nullability and key
			// flag.
			fieldRecord.AllowNull = column.AllowEmpty;
			fieldRecord.Key = column.Key;

			return fieldRecord;
		}
	}
}
