using System.Data.SqlClient;
using WelmeLio.Core.Data.FactorySql;

namespace DataApp.Shared.Engine.Exchange.Helper
{
    /// <summary>
    /// SQL Server connections and names for the SQL Server source and target: the connection string
    /// is built from a container's fields, and names are bracketed (values always go as
    /// parameters).
    /// </summary>
    internal static class SqlServerHelper
    {
        private static readonly SqlDataObjectFactory ObjectFactory = new SqlDataObjectFactory();

        internal static string ConnectionString(string serverName, string dataBaseName, bool useIntegratedSecurity, string userName, string userPassword)
        {
            var builder = new SqlConnectionStringBuilder
            {
                DataSource = serverName ?? string.Empty,
                InitialCatalog = dataBaseName ?? string.Empty,
                IntegratedSecurity = useIntegratedSecurity
            };
            if (!useIntegratedSecurity)
            {
                builder.UserID = userName ?? string.Empty;
                builder.Password = userPassword ?? string.Empty;
            }
            return builder.ConnectionString;
        }

        /// <summary>"[schema].[table]", or "[table]" without a schema.</summary>
        internal static string TableName(string schema, string table)
            => (string.IsNullOrEmpty(schema) ? string.Empty : Name(schema) + ".") + Name(table);

        internal static string Name(string name) => ObjectFactory.FormatterField.ToName(name);

        internal static SqlDataObjectFactory Factory => ObjectFactory;
    }
}
