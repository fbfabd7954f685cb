/*
 * Renders the first rows of a report source as text, in the shape the configured target would
 * write them, so the output can be previewed. Execute builds an adaptor from the configuration
 * over an in-memory buffer and writes rows through that adaptor's target. It then closes the
 * target and returns the buffer's text as the result. Progress is reported after each row, and the
 * loop ends early once the monitor stops running.
 */
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.Actions
{
    public class ExportTextPreviewParams
    {
        public IConfiguration Configuration { get; set; }

        public IReportSource Source { get; set; }

        /// <summary>
        /// Caps the rows written; the smaller of this and the source's row count wins, so RowCount
        /// 10 over 4 source rows writes 4, and zero or less writes none.
        /// </summary>
        public int RowCount { get; set; }
    }

    //====================================================================================================================
    public class ExportTextPreviewResult
    {
        public string Result { get; set; }
    }

    //--------------------------------------------------------------------------------------------------------------------
    public class ExportTextPreviewAction : IAsynAction<ExportTextPreviewParams, ExportTextPreviewResult>
  {
    public void Initialise(Monitor<ExportTextPreviewParams, ExportTextPreviewResult> monitor)
    {
    }

    public void Execute(Monitor<ExportTextPreviewParams, ExportTextPreviewResult> monitor)
    {
      var sourceData = monitor.Parameter.Source;
      int intRow = 0;
      monitor.SetMessageTemplate("Writing row <%TaskPosition%>");
      // The progress range is the full source row count even when RowCount is smaller, so a
      // preview of 10 rows from 1000 ends at 10 of 1000.
      monitor.Initialise(sourceData.Rows.Count);
        var tgtBuffer = new BufferContainer();
        ITarget tgtPreview = monitor.Parameter.Configuration.CreateAdaptor(null, tgtBuffer).CreateTarget();
        try
      {
        tgtPreview.Open(sourceData.Columns);
        while (intRow < monitor.Parameter.RowCount && intRow < sourceData.Rows.Count && monitor.Running)
        {
          tgtPreview.WriteRow(sourceData.Columns, sourceData.Rows[intRow]);
          intRow++;
          monitor.UpdateProgress(intRow);
        }
        // Close is told whether the run is still going, so a stopped run closes the target with
        // false.
        tgtPreview.Close(monitor.Running);
      }
      catch
      {
        // On failure the target is closed with false and the exception is rethrown, so Result is
        // never set.
        tgtPreview?.Close(false);
        throw;
      }

        // The text is taken from the buffer only after the target has been closed.
        monitor.Result = new ExportTextPreviewResult() { Result = tgtBuffer.BufferText };
        monitor.SetMessageTemplate("Done");
    }

    public void Abandon()
    {
    }
  }
}
