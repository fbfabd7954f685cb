/*
 * Writes the staged rows to a SQL Server table named from the descriptor and the group. Open
 * cleans the column names and opens a connection and transaction through the base class. It then
 * asks INFORMATION_SCHEMA whether the table exists, runs the statements PrepareTableSql chooses,
 * and prepares the parameterised insert that the base WriteRow fills for each row. When the
 * profile says to skip the table, no insert is prepared, so WriteRow writes nothing, and the base
 * Close still ends the transaction.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;
using System.Linq;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Helper;
using DataApp.Shared.Engine.Exchange.Target.Constant;
using DataApp.Shared.Engine.Exchange.Target.Descriptor;
using DataApp.Shared.Engine.Exchange.Target.Helper;
using WelmeLio.Core.Architecture.Logging.Extentions;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// Writes the rows into a SQL Server table in the container's database. A missing table is
    /// created or the job writes nothing; an existing one is recreated, emptied, appended to, or
    /// left alone, as the profile says. Rows go in one transaction, every value as a parameter.
    /// </summary>
    public class TargetSQLTable : TargetDatabaseTableBase
    {
        private readonly SQLTableTargetDescriptor _targetDescriptor;

        public TargetSQLTable(string groupName, SQLTableTargetDescriptor targetDescriptor, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, targetDescriptor.Name, valueBag, logTarget)
        {
            _targetDescriptor = targetDescriptor;
        }

        public override void Open(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema)
        {
            var container = _targetDescriptor.Container;
            string tableName = TargetNameHelper.TableNameWithGroup(_targetDescriptor.Name, GroupName);
            LogTarget.WriteInformation("Processing '" + container.MakeFullLocation(_targetDescriptor) + "'", GetType().Name, _targetDescriptor.Name);

            var columns = sourceSchema.CleanForDatabase(DataColumnCollectionHelper.DefaultNameClean);
            BeginTransaction(new SqlConnection(SqlServerHelper.ConnectionString(container.ServerName, container.DataBaseName, container.UseIntegratedSecurity, container.UserName, container.UserPassword)));

            bool exists;
            // The query matches on TABLE_NAME alone, using the raw group-qualified name, in any
            // schema of the database.
            using (var test = (SqlCommand)NewCommand(TableExistsSql))
            {
                test.Parameters.AddWithValue("@table", tableName);
                // COUNT(*) comes back boxed, and Convert.ToInt32 unboxes it for the comparison.
                exists = Convert.ToInt32(test.ExecuteScalar()) > 0;
            }

            var statements = PrepareTableSql(tableName, columns, exists, _targetDescriptor.Profile.MissingTableAction, _targetDescriptor.Profile.ExistingTableAction);
            if (statements == null)
            {
                LogTarget.WriteWarning("Table '" + tableName + "' skipped", GetType().Name, _targetDescriptor.Name);
                // The connection and transaction opened above stay for the base Close to end.
                // Because no insert is prepared, every row is dropped.
                return;
            }
            // These statements run inside the job's transaction, so if the job fails, the DROP,
            // CREATE or TRUNCATE is rolled back together with the rows.
            foreach (var statement in statements)
                using (var command = NewCommand(statement))
                    command.ExecuteNonQuery();

            // InsertSql writes @p0, @p1 … in column order, the same names PrepareInsert creates.
            // So the parameter at index i receives the row's value for schema column i.
            PrepareInsert(InsertSql(tableName, columns), columns.Count, "@p");
        }

        internal const string TableExistsSql = "SELECT COUNT(*) FROM INFORMATION_SCHEMA.TABLES WHERE TABLE_NAME = @table";

        /// <summary>The statements that make the table ready, or null when the profile says to skip it.</summary>
        internal static List<string> PrepareTableSql(string tableName, IDataColumnCollection columns, bool exists, TableMissingAction missingAction, TableExistsAction existsAction)
        {
            string name = SqlServerHelper.Name(tableName);
            if (!exists)
                return missingAction == TableMissingAction.CreateTable ? new List<string> { CreateTableSql(tableName, columns) } : null;
            // For an existing table, TruncateTable gives the one statement "TRUNCATE TABLE
            // [name]". AppendData gives an empty list, so nothing runs before the inserts. Any
            // action not listed gives null and the table is skipped.
            switch (existsAction)
            {
                case TableExistsAction.RecreateTable: return new List<string> { "DROP TABLE " + name, CreateTableSql(tableName, columns) };
                case TableExistsAction.TruncateTable: return new List<string> { "TRUNCATE TABLE " + name };
                case TableExistsAction.AppendData: return new List<string>();
                default: return null;
            }
        }

        internal static string CreateTableSql(string tableName, IDataColumnCollection columns)
        {
            // Column types come from the fields DatabaseTableHelper builds, and the SQL Server
            // field formatter writes each field's definition.
            var table = DatabaseTableHelper.ToDataTable(tableName, columns);
            return "CREATE TABLE " + SqlServerHelper.Name(tableName) + " (" + string.Join(", ", table.Fields.Select(field => SqlServerHelper.Name(field.Name) + " " + SqlServerHelper.Factory.FormatterField.FieldDefinition(field))) + ")";
        }

        internal static string InsertSql(string tableName, IEnumerable<IDataColumn> columns)
            => "INSERT INTO " + SqlServerHelper.Name(tableName) + " (" + string.Join(", ", columns.Select(c => SqlServerHelper.Name(c.Name)))
               + ") VALUES (" + string.Join(", ", columns.Select((c, index) => "@p" + index)) + ")";
    }
}
