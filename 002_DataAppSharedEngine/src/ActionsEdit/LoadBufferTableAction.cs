/*
 * Reads rows from an adapter's source into an in-memory editable Table as a background action,
 * reporting progress through the monitor. Execute opens the source schema, builds a Table from
 * those columns, then fetches text rows until the source returns null or the monitor stops
 * running. A positive RowCount caps how many rows are read. The result pairs the filled table with
 * the adapter's configuration.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.ActionsEdit
{
    public class LoadBufferTableParams
    {
        public IAdapter Source { get; set; }

        /// <summary>
        /// Zero or less means no cap; Execute only stops early when this is above zero.
        /// </summary>
        public Int32 RowCount { get; set; }
    }

    public class LoadBufferTableResult
    {
        public Table Result { get; set; }

        public IConfiguration Configuration { get; set; }
    }
    public class LoadBufferTableAction : IAsynAction<LoadBufferTableParams, LoadBufferTableResult>
    {
        public void Initialise(
            Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor) {}

        public void Execute(
            Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
            Int32 intRows = 0;
            monitor.SetMessageTemplate("Loading row <%TaskPosition%>");

            ColumnCollection columns;
            Table tableBuffer;


            // The using block disposes the source when the loop ends, including after a break or
            // an exception, and before the result is built.
            using (ISource source = monitor.Parameter.Source.CreateSource())
            {
                columns  = source.OpenSchema();
                tableBuffer = new Table(columns);
                List<String> rowFetch;
                // A stop from the monitor keeps the rows read so far in the table.
                while ((rowFetch = source.FetchRowText()) != null && monitor.Running)
                {
                    Row rowData = tableBuffer.CreateRow();
                    tableBuffer.Rows.Add(rowData);
                    
                    // Extra fields beyond the schema are dropped, and missing fields leave cells
                    // unset. For example, with 3 columns and 5 fields, 3 cells are copied.
                    Int32 intFieldCount = Math.Min(tableBuffer.Columns.Count, rowFetch.Count);
                    for (Int32 intIndex = 0; intIndex < intFieldCount; intIndex++)
                    {
                        Column textColumn = columns[intIndex];
                        rowData[textColumn] = rowFetch[intIndex];
                    }

                    intRows += 1;

                    // This check runs before UpdateProgress. With RowCount 10, the loop breaks
                    // right after the 10th row, so progress for that row is not reported.
                    if (monitor.Parameter.RowCount > 0 && intRows >= monitor.Parameter.RowCount)
                        break;

                    monitor.UpdateProgress(intRows);
                }
            }

            // The result is set even when the run stopped early.
            monitor.Result = new LoadBufferTableResult
            {
                Result = tableBuffer,
                Configuration = monitor.Parameter.Source.Configuration
            };

            monitor.SetMessageTemplate("Loaded");
        }

        public void Abandon() {}
    }
}
