/*
 * Declares dialect formatting calls that return strings for a name, for a column's value, and for
 * a column's data type.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Scripting.Interface
{
    public interface IOutputDialect
    {
        string FormatName(string name);

        string FormatData(IDataColumn dataColumn, string value);

        string FormatDataType(IDataColumn dataColumn);
    }
}
