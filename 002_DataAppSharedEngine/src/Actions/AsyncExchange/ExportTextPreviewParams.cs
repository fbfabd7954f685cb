/*
 * Input and output carriers for the export text preview: the configuration and source to export, a
 * cap on the rows written, and the resulting text.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.Actions.AsyncExchange
{
    public class ExportTextPreviewParams
    {
        public IConfiguration Configuration
        {
            get;
            set;
        }

        public IReportSource Source
        {
            get;
            set;
        }

        /// <summary>
        /// The preview action writes no more rows than this, and writes none when it is zero or
        /// less.
        /// </summary>
        public int RowCount
        {
            get;
            set;
        }
    }

    public class ExportTextPreviewResult
    {
        public string Result
        {
            get;
            set;
        }
    }
}
