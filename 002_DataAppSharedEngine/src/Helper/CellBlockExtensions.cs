using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class CellBlockExtensions
  {
    /// <summary>
    /// Adds the iterator's current column for each visited cell's row. The block is ended even if
    /// iteration throws.
    /// </summary>
    public static void Capture(this WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock cbTarget, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views.View viewUpdate, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICellIteratorSource cellIterator)
    {
      try
      {
        cbTarget.BeginLoad();
        foreach (WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICell cell in ((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICellIterator) cellIterator).Cells())
        {
          WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.Cell cellEdit = (WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.Cell) cell;
          cbTarget.AddCell((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICellSource) viewUpdate, cellEdit.Row, cellIterator.Column);
        }
      }
      finally
      {
        cbTarget.EndLoad();
      }
    }

    /// <summary>
    /// Writes the block as delimited text into a memory buffer, header handling included, and
    /// returns that text.
    /// </summary>
    public static string ToText(
      this WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock cellSave,
      DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration configuration)
    {
      DataApp.Shared.Engine.ExchangeEdit.Container.BufferContainer container = new DataApp.Shared.Engine.ExchangeEdit.Container.BufferContainer();
      DataApp.Shared.Engine.ExchangeEdit.Interface.ITarget target = DataApp.Shared.Engine.ExchangeEdit.Macro.AdapterMacros.CreateCSVAdaptor(configuration, (DataApp.Shared.Engine.ExchangeEdit.Interface.IExchangeOptions) null, (DataApp.Shared.Engine.ExchangeEdit.Interface.IContainer) container).CreateTarget();
      int index = 0;
      target.Open(cellSave.Columns);
      for (; index < cellSave.Rows.Count; ++index)
        target.WriteRow(cellSave.Columns, cellSave.Rows[index]);
      target.Close(true);
      return container.BufferText;
    }

    /// <summary>
    /// Returns null for null or empty input. Rows longer than the detected schema widen the block,
    /// so no cell is dropped.
    /// </summary>
    public static WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock ToCellBlock(
      this string strSource,
      DataApp.Shared.Engine.ExchangeEdit.Configuration.ExchangeOptionsCSV autoDetectOptions,
      DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration configuration)
    {
      if (string.IsNullOrEmpty(strSource))
        return (WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock) null;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock cellBlock = (WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock) null;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row row;
      using (DataApp.Shared.Engine.ExchangeEdit.Interface.ISource source = 
        DataApp.Shared.Engine.ExchangeEdit.Macro.AdapterMacros.CreateCSVAdaptor(
                        configuration, 
                        (DataApp.Shared.Engine.ExchangeEdit.Interface.IExchangeOptions) autoDetectOptions, 
        (DataApp.Shared.Engine.ExchangeEdit.Interface.IContainer) new DataApp.Shared.Engine.ExchangeEdit.Container.BufferContainer(strSource)).CreateSource())
      {
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.ColumnCollection columnCollection = source.OpenSchema();
        cellBlock = new WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock(columnCollection);
        try
        {
          cellBlock.BeginLoad();
          List<string> rowData;
          while ((rowData = source.FetchRowText()) != null)
          {
            if (rowData.Count > columnCollection.Count)
              DataApp.Shared.Engine.Helper.CellBlockExtensions.ExpandColumns(cellBlock, rowData.Count);
            row = cellBlock.CreateRow();
            cellBlock.Rows.Add(row);
            int index = 0;
            // Shorter rows leave their trailing cells unset.
            for (int count = Math.Min(cellBlock.Columns.Count, rowData.Count); index < count; ++index)
            {
              WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column = cellBlock.Columns[index];
              row[(WelmeLio.Core.TextTable.Storage.Shared.Interface.IColumnEx) column] = rowData[index];
            }
          }
          // Recomputes the block shape once after all rows are loaded.
          cellBlock.UpdateShapeFromCells();
        }
        finally
        {
          cellBlock.EndLoad();
        }
      }
      return cellBlock;
    }

    private static void ExpandColumns(
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation.CellBlock cellBlock,
      int rowColumns)
    {
      while (cellBlock.Columns.Count < rowColumns)
        cellBlock.Columns.Add(string.Empty);
    }

    private static bool IsLineValid(string[] rowData)
    {
      int index = 0;
      for (int length = rowData.Length; index < length; ++index)
      {
        if (!string.IsNullOrEmpty(rowData[index]))
          return true;
      }
      return false;
    }
  }

  /********************************************************************************************/
}
