/*
 * Holds what a SQL table target does when its table is missing and when it already exists.
 */
using System;
using System.ComponentModel;

using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Constant;
using DataApp.Shared.Engine.Exchange.Target.Interface;


namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    public class SQLTableTargetInstanceDescriptor : BaseTargetInstanceDescriptor, ITargetInstanceDescriptor
    {
        /// <summary>
        /// Both settings start at their enum's default value until set.
        /// </summary>
        private TableMissingAction _missingTableAction;
        private TableExistsAction _existingTableAction;

        [Category("Table"), Description("Action to take when the table does not exist")]
        public TableMissingAction MissingTableAction { get { return _missingTableAction; } set { _missingTableAction = value; } }

        [Category("Table"), Description("Action to take when the table already exists")]
        public TableExistsAction ExistingTableAction { get { return _existingTableAction; } set { _existingTableAction = value; } }

    }
}
