/*
 * Holds SQL Server connection settings for table targets. It builds a dotted full name for each
 * target from the server, the database, the target's location and its name.
 */
using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Interface;

using System.ComponentModel;
using System.Data.SqlClient;

using System.Text;


namespace DataApp.Shared.Engine.Exchange.Target.Instance.Container
{
    public class SQLServerTargetContainer : BaseTargetContainerDescriptor, ITargetContainerDescriptor
    {
        #region SQLServerTargetContainer Constructors

        public SQLServerTargetContainer()
        {
        }

        #endregion

        #region SQLServerTargetContainer Properties

        private string _serverName;
        private string _dataBaseName;
        private bool _useIntegratedSecurity;
        private string _userName;
        private string _userPassword;

        /// <summary>
        /// Category and Description are System.ComponentModel attributes that property-grid style
        /// editors read to group and label these settings.
        /// </summary>
        [Category("Connection"), Description("Sql Server network name")]
        public string ServerName { get { return this._serverName; } set { this._serverName = value; } }

        [Category("Connection"), Description("Database name")]
        public string DataBaseName { get { return this._dataBaseName; } set { this._dataBaseName = value; } }

        /// <summary>
        /// Kept beside UserName and UserPassword. This class does not combine them; whatever opens
        /// the connection decides how they are used.
        /// </summary>
        [Category("Connection"), Description("Use integrated security")]
        public bool UseIntegratedSecurity { get { return this._useIntegratedSecurity; } set { this._useIntegratedSecurity = value; } }

        [Category("Connection"), Description("Database user's name")]
        public string UserName { get { return this._userName; } set { this._userName = value; } }

        [Category("Connection"), Description("Database user's password")]
        public string UserPassword { get { return this._userPassword; } set { this._userPassword = value; } }

        #endregion

        /// <summary>
        /// Parts are joined with '.' as given. Server "srv", database "Sales", location "dbo" and
        /// name "Orders" give "srv.Sales.dbo.Orders".
        /// </summary>
        public override string MakeFullLocation(ITargetDescriptor sourceDescriptor)
        {
            var strbFullTableName = new StringBuilder();

            // A null ServerName or DataBaseName appends nothing but keeps its dot, so a null
            // server gives ".Sales.dbo.Orders".
            strbFullTableName.Append(this.ServerName);
            strbFullTableName.Append('.');
            strbFullTableName.Append(this.DataBaseName);
            strbFullTableName.Append('.');

            // An empty or null location drops both its part and its dot, giving "srv.Sales.Orders"
            // for the example above.
            if (!string.IsNullOrEmpty(sourceDescriptor.Location))
            {
                strbFullTableName.Append(sourceDescriptor.Location);
                strbFullTableName.Append('.');
            }

            strbFullTableName.Append(sourceDescriptor.Name);

            return strbFullTableName.ToString();
        }
    }
}
