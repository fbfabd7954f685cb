/*
 * Loads rows from an adapter's source into a Table built from the source schema, and returns that
 * table with the adapter's configuration. Loading stops at the end of the data, when the monitor
 * stops running, or after RowCount rows when RowCount is positive. The result is assigned only
 * after the source has been disposed.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Constant;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Direct;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.ExchangeEdit.Macro;

namespace DataApp.Shared.Engine.Actions.AsyncExchange
{
    public class LoadBufferTableParams
    {
        public IAdapter? Source { get; set; }
        /// <summary>
        /// Zero or less means no row limit.
        /// </summary>
        public int RowCount { get; set; }
    }

    public class LoadBufferTableResult
    {
        public Table? Result { get; set; }
        public IConfiguration? Configuration { get; set; }
    }
    
    /// <summary>A load buffer table action.</summary>
    public class LoadBufferTableAction : IAsynAction<LoadBufferTableParams, LoadBufferTableResult>
    {
        /// <summary>Initializes this object.</summary>
        public void Initialise(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        { }

        /// <summary>Executes.</summary>
        public void Execute(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
            ColumnCollection columns;
            Table tableResult;
            Row rowCurrent;
            int i = 0;

            monitor.SetMessageTemplate("Loading row <%TaskPosition%>");
            using (ISource source = monitor.Parameter.Source.CreateSource())
            {
                columns = source.OpenSchema();
                tableResult = new Table(columns);
                List<string>? rowText;
                // The row is fetched before Running is checked, so a row fetched just as the
                // monitor stops is dropped.
                while (((rowText = source.FetchRowText()) != null) && monitor.Running)
                {
                    rowCurrent = tableResult.CreateRow();
                    tableResult.Rows.Add(rowCurrent);
                    // Short rows leave trailing cells unset and extra values are ignored; with 5
                    // columns and 3 values, only columns 0 to 2 are filled.
                    int colCount = Math.Min(tableResult.Columns.Count, rowText.Count);
                    for (int c = 0; c < colCount; c++)
                    {
                        Column colCurr = columns[c];
                        rowCurrent[colCurr] = rowText[c];
                    }

                    i++;
                    // With RowCount 10 the loop breaks right after the tenth row is added, so
                    // progress is not reported for that row.
                    if ((monitor.Parameter.RowCount > 0) && (i >= monitor.Parameter.RowCount))
                    { break; }
                    monitor.UpdateProgress(i);
                }
            }

            // Configuration is read from the adapter, not from the disposed source.
            monitor.Result = new LoadBufferTableResult() { Result = tableResult, Configuration = monitor.Parameter.Source.Configuration };

            monitor.SetMessageTemplate("Loaded");
        }

        /// <summary>Abandons this object.</summary>
        public void Abandon()
        { }
    }
}
