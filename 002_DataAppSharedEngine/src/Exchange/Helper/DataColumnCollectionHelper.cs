/*
 * Builds database-ready column names for a column set. Each name passes through a cleaner supplied
 * by the caller, and the names are added to a new StageColumnCollection in order, so each one is
 * checked against those already added.
 */
using System;
using System.Text.RegularExpressions;

using DataApp.Shared.Engine.Exchange.Stage;

using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Helper {

	public static class DataColumnCollectionHelper {

		private static readonly Regex _reCleanElement = new Regex("[^A-Za-z0-9_]+", RegexOptions.Compiled);

		public static StageColumnCollection CleanForDatabase(this IDataColumnCollection columnCollection, Func<string, string> funcCleanName) {
			StageColumnCollection stageColumns = new StageColumnCollection();

			foreach (IDataColumn column in columnCollection) {
				string fieldName = CreateFieldName(column, stageColumns, funcCleanName);

				stageColumns.AddShadowCopy(column, fieldName);
			}

			return stageColumns;
		}

		/// <summary>
		/// Blank names, or names the cleaner empties, become Column_ plus the ordinal. A cleaned
		/// name that is already present gets _ plus the ordinal: a second "Order Id" at ordinal 3,
		/// cleaned to Order_Id, becomes Order_Id_3.
		/// </summary>
		public static string CreateFieldName(this IDataColumn column, DataColumnCollection<DataColumn> stageColumns, Func<string, string> funcCleanName) {
			string fieldName;
			if (string.IsNullOrWhiteSpace(column.Name)) {
				fieldName = $"Column_{column.Ordinal}";
			} else {
				fieldName = funcCleanName(column.Name);
				if (string.IsNullOrWhiteSpace(fieldName)) {
					fieldName = $"Column_{column.Ordinal}";
				}
				if (stageColumns.Contains(fieldName)) {
					fieldName = $"{fieldName}_{column.Ordinal}";
				}
			}

			return fieldName;
		}

		/// <summary>
		/// Each run of characters other than letters, digits and underscore becomes one underscore,
		/// then underscores at the ends are trimmed. For example, "Net Total (x)" gives
		/// Net_Total_x_ and then Net_Total_x.
		/// </summary>
		public static string DefaultNameClean(string columnName) {
			return _reCleanElement.Replace(columnName, "_").Trim('_');
		}

	}

}
