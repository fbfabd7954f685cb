/*
 * Renders the first rows of a report source into a text buffer so the exported text can be
 * previewed, as an asynchronous action whose monitor reports progress and can stop the run. An
 * export target is built from the configuration around an in-memory buffer container. If that
 * target also supports preview, the rows pass through its preview calls first. The rows are then
 * written for real between Open and Close. The buffer text becomes the result only when no
 * exception escapes.
 */
using System;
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
using DataApp.Shared.Engine.ExchangeEdit.Macro;

namespace DataApp.Shared.Engine.Actions.AsyncExchange
{
    /// <summary>A export text preview action.</summary>
    public class ExportTextPreviewAction : IAsynAction<ExportTextPreviewParams, ExportTextPreviewResult>
    {
        /// <summary>Initializes this object.</summary>
        public void Initialise(Monitor<ExportTextPreviewParams, ExportTextPreviewResult> monitor)
        { }

        /// <summary>Executes.</summary>
        public void Execute(Monitor<ExportTextPreviewParams, ExportTextPreviewResult> monitor)
        {
            IReportSource rs = monitor.Parameter.Source;
            monitor.SetMessageTemplate("Writing row <%TaskPosition%>");
            // Progress is scaled to the full source row count, while the loops below stop at the
            // smaller of that count and RowCount.
            monitor.Initialise(rs.Rows.Count);

            ExchangeEdit.Container.BufferContainer exportTakeBuffer = new ExchangeEdit.Container.BufferContainer();

            // The buffer container goes into the adaptor here and is read back after the writes,
            // which is how the written text reaches the result.
            ITarget exportTarget = AdapterMacros.CreateAdaptor(monitor.Parameter.Configuration, null, exportTakeBuffer).CreateTarget();
            try
            {
                ITargetPreview? exportPreview = exportTarget as ITargetPreview;
                if (exportPreview != null)
                {
                    exportPreview.PreviewStart(rs.Columns);
                    // Both loops stop at whichever comes first: RowCount, the end of the source
                    // rows, or the monitor no longer running. For example, RowCount 10 with 4
                    // source rows writes 4, and a RowCount of zero or less writes none.
                    for (int i = 0; (i < monitor.Parameter.RowCount) && (i < rs.Rows.Count) && (monitor.Running); i++)
                    {
                        exportPreview.PreviewRow(rs.Columns, rs.Rows[i]);
                    }
                    exportPreview.PreviewEnd(rs.Columns);
                }

                exportTarget.Open(rs.Columns);
                {
                    int i = 0;
                    while ((i < monitor.Parameter.RowCount) && (i < rs.Rows.Count) && (monitor.Running))
                    {
                        exportTarget.WriteRow(rs.Columns, rs.Rows[i]);
                        i++;
                        monitor.UpdateProgress(i);
                    }
                }
                // Close is told whether the run is still going, so a stopped run closes as not
                // completed.
                exportTarget.Close(monitor.Running);
            }
            catch
            {
                // On any failure the target is closed as not completed and the exception is
                // rethrown, leaving monitor.Result unset.
                if (exportTarget != null)
                {
                    exportTarget.Close(false);
                }
                throw;
            }

            monitor.Result = new ExportTextPreviewResult() { Result = exportTakeBuffer.BufferText };
            monitor.SetMessageTemplate("Done");
        }

        /// <summary>Abandons this object.</summary>
        public void Abandon()
        {

        }
    }
}
