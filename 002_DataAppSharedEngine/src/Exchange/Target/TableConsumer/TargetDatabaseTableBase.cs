using System;
using System.Data.Common;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Extentions;

namespace DataApp.Shared.Engine.Exchange.Target.TableConsumer
{
    /// <summary>
    /// What the database table targets share: one connection and one transaction for the job, and
    /// an insert command whose parameters take each row's values. The transaction is committed
    /// when the job succeeds and rolled back when it fails.
    /// </summary>
    public abstract class TargetDatabaseTableBase : TargetBase
    {
        private readonly string _targetName;
        private DbConnection _connection;
        private DbTransaction _transaction;
        private DbCommand _insert;

        protected TargetDatabaseTableBase(string groupName, string targetName, NameValueBagObject valueBag, ILogTarget logTarget) : base(groupName, valueBag, logTarget)
        {
            _targetName = targetName;
        }

        protected void BeginTransaction(DbConnection connection)
        {
            _connection = connection;
            _connection.Open();
            _transaction = _connection.BeginTransaction();
        }

        protected DbCommand NewCommand(string sql)
        {
            var command = _connection.CreateCommand();
            command.Transaction = _transaction;
            command.CommandText = sql;
            return command;
        }

        /// <summary>Prepares the insert, its parameters named the prefix and the column index.</summary>
        protected void PrepareInsert(string sql, int columnCount, string parameterPrefix)
        {
            _insert = NewCommand(sql);
            for (int index = 0; index < columnCount; index++)
            {
                var parameter = _insert.CreateParameter();
                parameter.ParameterName = parameterPrefix + index;
                parameter.Value = DBNull.Value;
                _insert.Parameters.Add(parameter);
            }
        }

        public override void WriteRow(ITaskMonitor monitor, DataColumnCollection<DataColumn> sourceSchema, StageRow dataRow)
        {
            if (_insert == null)
                return;
            for (int index = 0; index < sourceSchema.Count; index++)
                _insert.Parameters[index].Value = (object)dataRow[sourceSchema[index]] ?? DBNull.Value;
            _insert.ExecuteNonQuery();
        }

        public override void Close(ITaskMonitor monitor, bool bSuccessful)
        {
            if (_connection == null)
                return;

            // The transaction is null when the connection failed to open.
            if (bSuccessful)
                _transaction?.Commit();
            else
                _transaction?.Rollback();

            _insert?.Dispose();
            _transaction?.Dispose();
            _connection.Dispose();
            _connection = null;

            LogTarget.WriteInformation($"{monitor.RowCount} rows processed", GetType().Name, _targetName);
        }
    }
}
