/*
 * Describes a SQL Server table source by schema and table name inside a SQLServerSourceContainer,
 * which holds the connection settings. CreateSource returns a SourceSQL that reports to the given
 * log target.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Instance.Container;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.TableSupplier;

using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.Exchange.Source.Descriptor {
    public class SQLSourceDescriptor : BaseSourceDescriptor<SQLServerSourceContainer, SQLSourceInstance> {
        /// <summary>
        /// Schema and table name go to the base constructor unchanged and in that order.
        /// </summary>
        public SQLSourceDescriptor(SQLServerSourceContainer container, SQLSourceInstance instance, string strSchema, string strTableName)
            : base(container, instance, strSchema, strTableName) { }
        public override ISource CreateSource(ILogTarget logTarget) {
            return new SourceSQL(this, logTarget);
        }
    }
}
