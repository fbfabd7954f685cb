/*
 * Reads rows from a source descriptor into an in-memory StageTable as an asynchronous action, so a
 * table can be previewed. The source schema is copied into the table's columns. Rows are then
 * fetched one at a time and their cells copied until the source ends, the monitor stops, or the
 * row limit is reached. The table is returned even when the run stops early.
 */
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Target.TableConsumer;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace DataApp.Shared.Engine.Actions.Preview
{
    public class LoadBufferTableParams
    {
        public ISourceDescriptor Source
        {
            get;
            set;
        }

        public int RowCount
        {
            get;
            set;
        }
    }

    public class LoadBufferTableResult
    {
        public StageTable Result
        {
            get;
            set;
        }
    }

    public class LoadBufferTableAction : IAsynAction<LoadBufferTableParams, LoadBufferTableResult>
    {
        public void Initialise(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
        }

        public void Execute(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
        {
            StageTable buffer = new StageTable();
            StageRow bufferRow;
            int countRow = 0;

            monitor.SetMessageTemplate("Processing");

            // CreateSource may yield null, and then the result is an empty table with no columns;
            // the using block disposes the source after reading.
            using (ISource source = monitor.Parameter.Source.CreateSource(null))
            {
                if (source != null)
                {
                    TargetBuffer bufferTarget = new TargetBuffer(buffer);
                    SourceData sourceRow = new SourceData();

                    buffer.Columns.AddShadowCopy(source.OpenSchema());
                    while (source.FetchRow(sourceRow) && monitor.Running == true)
                    {
                        bufferRow = buffer.CreateRow();
                        buffer.Rows.Add(bufferRow);

                        // Cells are copied up to the shorter of column count and cell count: a row
                        // of 5 cells against 3 columns keeps the first 3, and a row of 2 cells
                        // leaves the third column as CreateRow set it.
                        for (int indexC = 0; indexC < buffer.Columns.Count && indexC < sourceRow.Cells.Count; indexC++)
                        {
                            bufferRow[indexC] = sourceRow.Cells[indexC];
                        }

                        countRow++;

                        // A RowCount of zero or less reads every row; with RowCount 3 the loop
                        // breaks right after the third row, before another fetch.
                        if (monitor.Parameter.RowCount > 0 && countRow >= monitor.Parameter.RowCount)
                        {
                            break;
                        }
                    }

                    bufferTarget.Close(null, monitor.Running);
                }
            }

            monitor.Result = new LoadBufferTableResult() { Result = buffer };

            monitor.SetMessageTemplate("Processed");
        }

        public void Abandon()
        {
        }
    }
}
