/*
 * Holds SQL Server connection settings: server, database, an integrated-security flag, and a user
 * name and password. It also formats a dotted location for a table from those settings and a
 * descriptor.
 */
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container {
    public class SQLServerSourceContainer : BaseSourceContainerDescriptor {
        public SQLServerSourceContainer() { }
        public string ServerName {
            get { return _serverName; }
            set { _serverName = value; }
        }
        public string DataBaseName {
            get { return _dataBaseName; }
            set { _dataBaseName = value; }
        }
        public bool UseIntegratedSecurity {
            get { return _useIntegratedSecurity; }
            set { _useIntegratedSecurity = value; }
        }
        public string UserName {
            get { return _userName; }
            set { _userName = value; }
        }
        public string UserPassword {
            get { return _userPassword; }
            set { _userPassword = value; }
        }
        /// <summary>
        /// Builds server.database.location.name, leaving out the location segment and its dot when
        /// Location is null or empty. Example: "srv", "db", "dbo", "Orders" give srv.db.dbo.Orders;
        /// with an empty Location the result is srv.db.Orders. A null server or database name
        /// appends nothing, leaving only the dot.
        /// </summary>
        public override string MakeFullLocation(ISourceDescriptor sourceDescriptor) {
            StringBuilder sb = new StringBuilder();
            sb.Append(_serverName);
            sb.Append('.');
            sb.Append(_dataBaseName);
            sb.Append('.');
            if (!string.IsNullOrEmpty(sourceDescriptor.Location)) {
                sb.Append(sourceDescriptor.Location);
                sb.Append('.');
            }
            sb.Append(sourceDescriptor.Name);
            return sb.ToString();
        }
        private string _serverName;
        private string _dataBaseName;
        private bool   _useIntegratedSecurity;
        private string _userName;
        private string _userPassword;
    }
}
