/*
 * Input and output of DetectDelimitersAction: the adapter to inspect, and that adapter's
 * configuration paired with the columns its source reported.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.ActionsEdit
{
    public class DetectDelimitersParams
    {
        public IAdapter Source { get; set; }
    }

    //====================================================================================================================
    public class DetectDelimitersResult
    {
        public IConfiguration Configuration { get; set; }

        /// <summary>
        /// Holds the schema as it was read before the source was disposed.
        /// </summary>
        public ColumnCollection Columns { get; set; }
    }
}
