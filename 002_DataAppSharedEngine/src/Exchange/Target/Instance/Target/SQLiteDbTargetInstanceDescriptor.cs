/*
 * Holds the SQLite database file name for SQLite table targets.
 */
using System.ComponentModel;

using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Constant;
using DataApp.Shared.Engine.Exchange.Target.Interface;


namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    public class SQLiteDbTargetInstanceDescriptor : BaseTargetInstanceDescriptor, ITargetInstanceDescriptor
    {
        /// <summary>
        /// Null until set.
        /// </summary>
        private string _fileName;

        [Category("Server"), Description("SQLite database file name, usually specified the container")]
        public string FileName { get { return this._fileName; } set { this._fileName = value; } }
    }
}
