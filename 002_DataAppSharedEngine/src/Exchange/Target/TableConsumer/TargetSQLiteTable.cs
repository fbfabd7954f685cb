/*
 * Writes the staged rows to a table in a SQLite file. Open resolves the file path under the
 * container's folder and opens a connection and transaction through the base class. It then runs
 * CREATE TABLE IF NOT EXISTS with the cleaned columns and prepares an insert whose $p parameters
 * the base WriteRow fills. An existing table is used as it stands, so rows are appended to it, and
 * the base Close commits or rolls back.
 */
using System.Collections.Generic;
using System.Linq;
using Microsoft.Data.Sqlite;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Helper;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using WelmeLio.Core.Architecture.Logging.Extentions;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Writes the rows into a table of the profile's SQLite file (under the container's folder):
    /// the table is created when missing, with the column names cleaned for a database, and every
    /// row is inserted with its values as parameters, in one transaction.
    /// </summary>
    public class TargetSQLiteTable : TargetDatabaseTableBase
    {
        private readonly SQLiteTableTargetDescriptor _targetDescriptor;

        public TargetSQLiteTable(string groupName, SQLiteTableTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, targetDescriptor.Name, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema)
        {
            string fileName = _targetDescriptor.Container.RebaseTargetPath(_targetDescriptor.Profile.FileName);
            string tableName = TargetNameHelper.TableNameWithGroup(_targetDescriptor.Name, GroupName);
            LogTarget.WriteInformation("Processing '" + _targetDescriptor.Container.MakeFullLocation(_targetDescriptor) + "' in '" + fileName + "'", GetType().Name, _targetDescriptor.Name);

            var columns = sourceSchema.CleanForDatabase(DataColumnCollectionHelper.DefaultNameClean);
            // No Mode is set, so Microsoft.Data.Sqlite opens the file read-write and creates it if
            // it is missing.
            BeginTransaction(new SqliteConnection(new SqliteConnectionStringBuilder { DataSource = fileName }.ToString()));
            // The CREATE runs inside the job's transaction, so a failed job also undoes a table it
            // created.
            using (var create = NewCommand(CreateTableSql(tableName, columns)))
                create.ExecuteNonQuery();

            // The names $p0 … $pN-1 match those InsertSql writes, so column i receives the row's
            // value i.
            PrepareInsert(InsertSql(tableName, columns), columns.Count, "$p");
        }

        internal static string CreateTableSql(string tableName, IEnumerable<IDataColumn> columns)
            => "CREATE TABLE IF NOT EXISTS " + QuoteName(tableName) + " (" + string.Join(", ", columns.Select(c => QuoteName(c.Name) + " " + TypeName(c.DataType))) + ")";

        internal static string InsertSql(string tableName, IEnumerable<IDataColumn> columns)
            => "INSERT INTO " + QuoteName(tableName) + " (" + string.Join(", ", columns.Select(c => QuoteName(c.Name)))
               + ") VALUES (" + string.Join(", ", columns.Select((c, index) => "$p" + index)) + ")";

        /// <summary>
        /// Embedded double quotes are doubled, so the name a"b becomes "a""b".
        /// </summary>
        private static string QuoteName(string name) => "\"" + name.Replace("\"", "\"\"") + "\"";

        /// <summary>The SQLite type affinity of a column type.</summary>
        private static string TypeName(StorageType dataType)
        {
            // Booleans map to INTEGER, and every storage type not listed here becomes TEXT.
            switch (dataType)
            {
                case StorageType.Bool: case StorageType.Boolean: case StorageType.Int32:
                case StorageType.IntegerAuto: case StorageType.NumberInteger:
                    return "INTEGER";
                case StorageType.Decimal: case StorageType.NumberDecimal: case StorageType.Numeric:
                case StorageType.Money: case StorageType.Currency:
                    return "NUMERIC";
                case StorageType.Binary: case StorageType.Blob:
                    return "BLOB";
                default:
                    return "TEXT";
            }
        }
    }
}
