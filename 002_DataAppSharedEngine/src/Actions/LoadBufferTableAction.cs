/*
 * Loads rows from an adapter's source into an in-memory table that uses the source's schema.
 * Execute reads the schema and builds the table, then fetches text rows and copies each one into a
 * new table row by position. Fetching stops at the end of the data, when the monitor stops
 * running, or at the RowCount limit. The source is disposed in every case, and the result pairs
 * the table with the adapter's configuration.
 */
using System;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.Actions
{
  public class LoadBufferTableParams
  {
    public IAdapter Source { get; set; }

    /// <summary>
    /// Zero or less means no limit; a positive value stops after that many rows, so 5 stops right
    /// after the fifth row is stored.
    /// </summary>
    public int RowCount { get; set; }
  }

  //====================================================================================================================
  public class LoadBufferTableResult
  {
    public Table Result { get; set; }

    public IConfiguration Configuration { get; set; }
  }

  //--------------------------------------------------------------------------------------------------------------------
  public class LoadBufferTableAction : IAsynAction<LoadBufferTableParams, LoadBufferTableResult>
  {
    public void Initialise(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
    {
    }

    public void Execute(Monitor<LoadBufferTableParams, LoadBufferTableResult> monitor)
    {
      int intRow = 0;
      monitor.SetMessageTemplate("Loading row <%TaskPosition%>");
      var tsSource = monitor.Parameter.Source.CreateSource();
      ColumnCollection columns;
      Table tResultBuffer;
      Row tRowUpdate;
      try
      {
        columns = tsSource.OpenSchema();
        tResultBuffer = new Table(columns);
        // A null row from FetchRowText ends the loop, because the empty property pattern only
        // matches non-null values.
        while (tsSource.FetchRowText() is { } rowValues && monitor.Running)
        {
          tRowUpdate = tResultBuffer.CreateRow();
          tResultBuffer.Rows.Add(tRowUpdate);
          // Only the overlap of column and value counts is copied: with 4 columns and 6 values the
          // last 2 values are dropped, and with 3 values the fourth cell is left unset.
          for (int intColIndex = 0, intColMax = Math.Min(tResultBuffer.Columns.Count, rowValues.Count); intColIndex < intColMax; intColIndex++)
          {
            var col = columns[intColIndex];
            tRowUpdate[col] = rowValues[intColIndex];
          }
          intRow++;
          // The break comes before UpdateProgress, so the row that reaches the limit is stored but
          // not reported as progress.
          if (monitor.Parameter.RowCount > 0 && intRow >= monitor.Parameter.RowCount)
            break;
          monitor.UpdateProgress(intRow);
        }
      }
      finally
      {
        // The source is disposed even when reading the schema or fetching throws; the exception
        // then leaves Execute and no Result is set.
        tsSource?.Dispose();
      }
      // The configuration is taken from the adapter, not from the opened source.
      monitor.Result = new LoadBufferTableResult { Result = tResultBuffer, Configuration = monitor.Parameter.Source.Configuration };
      monitor.SetMessageTemplate("Loaded");
    }

    public void Abandon()
    {
    }
  }
}
