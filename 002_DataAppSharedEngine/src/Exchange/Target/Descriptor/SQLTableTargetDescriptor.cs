/*
 * Describes a SQL Server table target. It does no folder step, reports no preview or group
 * support, and hands each write to a SQL table writer.
 */
using System.Data.SqlClient;

using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;

using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Data.Schema.PropertyType;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;


namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    public class SQLTableTargetDescriptor : BaseTargetDescriptor<SQLServerTargetContainer, SQLTableTargetInstanceDescriptor>
    {
        #region Constructors

        /// <summary>
        /// The table name goes to the base, with an empty string in the slot the file descriptors
        /// fill with the full path.
        /// </summary>
        public SQLTableTargetDescriptor(SQLServerTargetContainer containerDescriptor, SQLTableTargetInstanceDescriptor descriptorShared, string strTableName)
            : base(containerDescriptor, descriptorShared, strTableName, string.Empty)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Both capabilities are fixed off. CleanGroupName is not overridden here, so the base
        /// version applies.
        /// </summary>
        public override bool SupportPreview { get { return false; } }

        public override bool SupportGroups { get { return false; } }

        /// <summary>
        /// There is no directory step because the target is a table. The group name is still passed
        /// on to the writer.
        /// </summary>
        public override Interface.ITarget CreateTarget(string groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {


            return new Exchange.Target.TableConsumer.TargetSQLTable(groupName, this, valueBag, logTarget);
        }

        #endregion
    }
}
