/*
 * Describes a SQLite table target held in a directory container. It reports no preview or group
 * support and builds a SQLite table writer on request.
 */
using System;

using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Instance.Container;
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;

using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Data.Schema.PropertyType;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;


namespace DataApp.Shared.Engine.Exchange.Target.Descriptor
{
    public class SQLiteTableTargetDescriptor : BaseTargetDescriptor<DirectoryTargetContainer, SQLiteDbTargetInstanceDescriptor>
    {
        #region Constructors

        /// <summary>
        /// Like the SQL Server descriptor, it passes the table name and an empty string to the
        /// base.
        /// </summary>
        public SQLiteTableTargetDescriptor(DirectoryTargetContainer containerDescriptor, SQLiteDbTargetInstanceDescriptor descriptorShared, string strTableName)
            : base(containerDescriptor, descriptorShared, strTableName, String.Empty)
        {
        }
        #endregion

        #region Methods

        /// <summary>
        /// Preview and grouping are both reported as unsupported, whatever the profile holds.
        /// </summary>
        public override bool SupportPreview { get { return false; } }

        public override bool SupportGroups { get { return false; } }

        /// <summary>
        /// The container's CheckDirectory is never called here, so the directory must already exist
        /// for the database file.
        /// </summary>
        public override Interface.ITarget CreateTarget(string groupName, NameValueBagObject valueBag, ILogTarget logTarget)
        {
            return new Exchange.Target.TableConsumer.TargetSQLiteTable(groupName, this, valueBag, logTarget);

        }

        #endregion
    }
}
