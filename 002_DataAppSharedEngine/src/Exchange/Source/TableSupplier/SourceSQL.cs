/*
 * Streams the rows of one SQL Server table as text cells. OpenSchema must run first. It opens the
 * connection, runs SELECT * on the bracketed schema and table, and builds the column collection
 * from the reader's field names and CLR types. Each FetchRow call then reads one row into the
 * caller's SourceData. Close disposes the reader, command and connection and sets them to null, so
 * any later FetchRow returns false.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SqlClient;
using System.Globalization;
using DataApp.Shared.Engine.Exchange.Helper;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Data.Schema.Model;
using WelmeLio.Core.Data.Schema.Shared;
using DataApp.Shared.Engine.Exchange.Constant;

namespace DataApp.Shared.Engine.Exchange.Source.TableSupplier
{
    /// <summary>
    /// Reads the SQL Server table that the descriptor names (schema in Location, table in Name)
    /// from the database of its container. The columns take their types from the table's fields;
    /// every value is read as invariant text.
    /// </summary>
    public class SourceSQL : SourceBase
    {
        private readonly SQLSourceDescriptor _sourceDescriptor;
        /// <summary>
        /// These three stay open from OpenSchema until Close. Close disposes them in the reverse of
        /// the order in which they were created.
        /// </summary>
        private SqlConnection _connection;
        private SqlCommand _command;
        private SqlDataReader _reader;

        public SourceSQL(SQLSourceDescriptor sourceDescriptor, ILogTarget logTarget) : base(logTarget)
        {
            _sourceDescriptor = sourceDescriptor;
        }

        public override StageColumnCollection OpenSchema()
        {
            var container = _sourceDescriptor.Container;
            _connection = new SqlConnection(SqlServerHelper.ConnectionString(container.ServerName, container.DataBaseName, container.UseIntegratedSecurity, container.UserName, container.UserPassword));
            _connection.Open();
            _command = new SqlCommand(SelectSql(_sourceDescriptor.Location, _sourceDescriptor.Name), _connection);
            // SequentialAccess requires each row's columns to be read in ascending order. FetchRow
            // keeps to that by visiting index 0 upward and reading each column only once.
            _reader = _command.ExecuteReader(CommandBehavior.SequentialAccess);

            ValueBag[ValueCode.SourceName] = _sourceDescriptor.Name;

            var columns = new StageColumnCollection();
            for (int index = 0; index < _reader.FieldCount; index++)
            {
                // The field index is the reader ordinal, so column i lines up with cell i in
                // FetchRow. For example, an Int32 column becomes FieldType.Int.
                var field = new Field(index, new FieldRecord(_reader.GetName(index), ToFieldType(_reader.GetFieldType(index))));
                field.ToColumn(columns.Add(field.Name, null));
            }
            return columns;
        }

        public override bool FetchRow(SourceData rowData)
        {
            // Returns false in two cases: when OpenSchema never ran or Close already ran, and when
            // the reader has no rows left.
            if (_reader == null || !_reader.Read())
                return false;

            var cells = new List<string>(_reader.FieldCount);
            for (int index = 0; index < _reader.FieldCount; index++)
                cells.Add(_reader.IsDBNull(index) ? null : Convert.ToString(_reader.GetValue(index), CultureInfo.InvariantCulture));
            rowData.Source = null;
            rowData.Cells = cells;
            return true;
        }

        public override void Close()
        {
            _reader?.Dispose();
            _reader = null;
            _command?.Dispose();
            _command = null;
            _connection?.Dispose();
            _connection = null;
        }

        internal static string SelectSql(string schema, string table) => "SELECT * FROM " + SqlServerHelper.TableName(schema, table);

        private static FieldType ToFieldType(Type type)
        {
            // The TypeCode switch handles the primitive types. Byte and Int16 both become
            // SmallInt, and Single widens to Double. Guid, DateTimeOffset, TimeSpan and byte[]
            // have TypeCode.Object, so they are tested after the switch. String and every other
            // type fall through to UnicodeString.
            switch (Type.GetTypeCode(type))
            {
                case TypeCode.Boolean: return FieldType.Bit;
                case TypeCode.Byte: case TypeCode.Int16: return FieldType.SmallInt;
                case TypeCode.Int32: return FieldType.Int;
                case TypeCode.Int64: return FieldType.BigInt;
                case TypeCode.Single: case TypeCode.Double: return FieldType.Double;
                case TypeCode.Decimal: return FieldType.Decimal;
                case TypeCode.DateTime: return FieldType.DateTime;
            }
            if (type == typeof(Guid)) return FieldType.Guid;
            if (type == typeof(DateTimeOffset)) return FieldType.DateTimeOffset;
            if (type == typeof(TimeSpan)) return FieldType.Time;
            if (type == typeof(byte[])) return FieldType.VaryingBinary;
            return FieldType.UnicodeString;
        }
    }
}
