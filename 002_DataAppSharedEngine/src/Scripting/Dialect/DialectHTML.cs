/*
 * HTML-encodes column names and cell values with WebUtility.HtmlEncode, so characters such as <
 * and & become entities; type names keep the base behaviour.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Net;

namespace DataApp.Shared.Engine.Scripting.Dialect
{
    public class DialectHTML : DialectBase
    {
        public override string FormatName(string name)
        {
            return WebUtility.HtmlEncode(name);
        }

        public override string FormatData(IDataColumn dataColumn, string value)
        {
            return WebUtility.HtmlEncode(value);
        }
    }
}
