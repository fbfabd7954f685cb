/*
 * Moves tabular data between a CellBlock and other forms. Capture copies the cells an iterator
 * names from a view. ToText writes the block out as delimited text through the CSV adaptor and an
 * in-memory buffer. ToCellBlock parses delimited text back into a new block. Loading is bracketed
 * by BeginLoad and EndLoad, with EndLoad in a finally block so a failed load still ends the load
 * state.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class CellBlockExtensions
  {
    /// <summary>
    /// The iterator argument must also implement ICellIterator and yield Cell instances, or the
    /// casts throw; each cell is added by its row and the iterator's single Column.
    /// </summary>
    public static void Capture(this CellBlock cbTarget, View sourceView, ICellIteratorSource cellIterator)
    {
      try
      {
        cbTarget.BeginLoad();
        foreach (ICell cell in ((ICellIterator) cellIterator).Cells())
        {
          Cell cellEdit = (Cell) cell;
          cbTarget.AddCell(sourceView, cellEdit.Row, cellIterator.Column);
        }
      }
      finally
      {
        cbTarget.EndLoad();
      }
    }

    public static string ToText(
      this CellBlock cellSave,
      IConfiguration configuration)
    {
      // Rows are written in order between Open and Close(true), and the buffer text is read only
      // after Close, so all written output has reached it.
      BufferContainer container = new BufferContainer();
      ITarget target = AdapterMacros.CreateCSVAdaptor(configuration, null, container).CreateTarget();
      int index = 0;
      target.Open(cellSave.Columns);
      for (; index < cellSave.Rows.Count; ++index)
        target.WriteRow(cellSave.Columns, cellSave.Rows[index]);
      target.Close(true);
      return container.BufferText;
    }

    public static CellBlock ToCellBlock(
      this string strSource,
      ExchangeOptionsCSV autoDetectOptions,
      IConfiguration configuration)
    {
      // Null or empty text gives null rather than an empty block.
      if (string.IsNullOrEmpty(strSource))
        return null;
      CellBlock cellBlock = null;
      Row row;
      using (ISource source = 
        AdapterMacros.CreateCSVAdaptor(
                        configuration, 
                        autoDetectOptions, 
        new BufferContainer(strSource)).CreateSource())
      {
        ColumnCollection columnCollection = source.OpenSchema();
        cellBlock = new CellBlock(columnCollection);
        try
        {
          cellBlock.BeginLoad();
          List<string> rowData;
          while ((rowData = source.FetchRowText()) != null)
          {
            // For example, a three-column schema and a five-field row first add two unnamed
            // columns, so all five values are stored; a two-field row leaves the third cell unset.
            if (rowData.Count > columnCollection.Count)
              ExpandColumns(cellBlock, rowData.Count);
            row = cellBlock.CreateRow();
            cellBlock.Rows.Add(row);
            int index = 0;
            for (int count = Math.Min(cellBlock.Columns.Count, rowData.Count); index < count; ++index)
            {
              Column column = cellBlock.Columns[index];
              row[column] = rowData[index];
            }
          }
          // Called once after every row is in and before EndLoad.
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
      CellBlock cellBlock,
      int rowColumns)
    {
      // New columns get empty names; nothing happens when the block is already wide enough.
      while (cellBlock.Columns.Count < rowColumns)
        cellBlock.Columns.Add(string.Empty);
    }

    /// <summary>
    /// True as soon as one field is non-null and non-empty; an empty array or all-empty fields give
    /// false.
    /// </summary>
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
