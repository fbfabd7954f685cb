/*
 * Defines the default formatting that each output dialect inherits: names and values come back
 * unchanged, and a column's type is its DataType rendered with ToString, so subclasses override
 * only what their format must escape.
 */
using DataApp.Shared.Engine.Scripting.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Scripting.Dialect
{
    public abstract class DialectBase : IOutputDialect
    {
        public virtual string FormatName(string name)
        {
            return name;
        }

        public virtual string FormatData(IDataColumn dataColumn, string value)
        {
            return value;
        }

        public virtual string FormatDataType(IDataColumn dataColumn)
        {
            return dataColumn.DataType.ToString();
        }
    }
}
