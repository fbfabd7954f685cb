/*
 * Writes queued cell packets into a table in one of three modes. Load clears the table and copies
 * the schema columns. Refresh syncs columns and overwrites rows whose ID matches the running row
 * counter. Import routes source columns to chosen table columns through a caller map. The first
 * ProcessQueue call builds _columnMappings from the queue's schema; after that, each packet row is
 * read as a boxed cell count followed by its values, and the table is widened when a row is wider
 * than the mappings. The row counter and mappings persist across calls, so one receiver follows a
 * single stream of packets.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.InputStream
{
  /********************************************************************************************/
  public sealed class CellReceiver
  {
    public CellReceiver(
      Table loadTable,
      CellReceiver.Mode addMode)
    {
      this._loadTable = loadTable;
      this._addMode = addMode;
    }

    /// <summary>
    /// Import mode with a map from source column index to table column: null skips the source
    /// column, a negative value adds a new column, and a non-negative value picks an existing
    /// ordinal.
    /// </summary>
    public CellReceiver(
      Table loadTable,
      int?[] sourceDestMap)
    {
      this._loadTable = loadTable;
      this._addMode = CellReceiver.Mode.Import;
      this._sourceDestMap = sourceDestMap;
    }

    public Table LoadTable => this._loadTable;

    public CellReceiver.Mode AddMode => this._addMode;

    /// <summary>
    /// Returns true while packets remain queued, so the caller can call again to continue.
    /// </summary>
    public bool ProcessQueue(
      CellPacketQueue blockQueue,
      TimeSpan? maxTime)
    {
      return this.UpdateNewRows(blockQueue, maxTime);
    }

    private bool UpdateNewRows(
      CellPacketQueue blockQueue,
      TimeSpan? maxTime)
    {
      DateTime startTime = DateTime.Now;
      Column column;
      Row row;
      CellPacket packet;
      // Mappings are built once. If the schema is not yet set they stay null, and ExpandColumns on
      // the first row starts an empty list, so every source column then gets a new unnamed column.
      if (this._columnMappings == null)
        this.UpdateColumns(blockQueue);
      int packetCount = 0;
      while ((packet = blockQueue.PopBlock()) != null)
      {
        int packetRow = 0;
        int sourceIndex = 0;
        for (; packetRow < packet.Height; ++packetRow)
        {
          row = this.ResolveTargetRow(this._rowIndex);
          // Each row in the store starts with its cell count, boxed as an int; sourceIndex then
          // walks the values and continues into the next row.
          int cellCount = (int) packet.Store[sourceIndex];
          this.ExpandColumns(cellCount);
          ++sourceIndex;
          for (int sourceColumn = 0; sourceColumn < cellCount; ++sourceColumn)
          {
            column = this.ResolveTargetColumn(sourceColumn);
            // Source columns without a mapping are stepped past but not stored.
            if (column != null)
              row[column] =
                packet.Store[sourceIndex] as string;
            ++sourceIndex;
          }
          ++this._rowIndex;
        }
        blockQueue.RecyclePacket(packet);
        ++packetCount;
        if (maxTime.HasValue)
        {
          // The budget is checked only after a whole packet, so each call processes at least one
          // ready packet; for example, a 50 ms budget reached mid-packet still lets that packet
          // finish.
          if (DateTime.Now - startTime - maxTime.Value >= TimeSpan.Zero)
            break;
        }
      }
      return blockQueue.BlockCount > 0;
    }

    /// <summary>
    /// In Refresh the running counter is looked up as a row ID and that row is overwritten; in
    /// other modes, or when no row has that ID, a new row is appended.
    /// </summary>
    private Row ResolveTargetRow(
      ulong rowIndex)
    {
      Row row = null;
      if (this._addMode == CellReceiver.Mode.Refresh)
        row = this._loadTable.Rows.FindID(rowIndex);
      if (row == null)
      {
        row = this._loadTable.CreateRow();
        this._loadTable.Rows.Add(row);
      }
      return row;
    }

    private Column ResolveTargetColumn(
      int sourceColumn)
    {
      Column column = null;
      // Indices past the mappings, or mapped to null, give null, so the cell is skipped.
      if (sourceColumn < this._columnMappings.Count)
      {
        int? columnMapping = this._columnMappings[sourceColumn];
        if (columnMapping.HasValue)
          column = this._loadTable.Columns[columnMapping.Value];
      }
      return column;
    }

    /// <summary>
    /// Does nothing until the queue has a schema.
    /// </summary>
    private void UpdateColumns(
      CellPacketQueue blockQueue)
    {
      if (blockQueue.SchemaColumns == null)
        return;
      switch (this._addMode)
      {
        case CellReceiver.Mode.Load:
          // Load clears the table before adding the schema columns.
          this._loadTable.Clear();
          this.CreateColumns(blockQueue);
          break;
        case CellReceiver.Mode.Refresh:
          this.SyncColumns(blockQueue);
          break;
        case CellReceiver.Mode.Import:
          this.MapColumns(blockQueue);
          break;
      }
    }

    private void CreateColumns(
      CellPacketQueue blockQueue)
    {
      try
      {
        this._loadTable.Columns.BeginEdit();
        this._loadTable.Columns.AddCopy(blockQueue.SchemaColumns);
        this.CreateDefaultMappings(blockQueue.SchemaColumns);
      }
      finally
      {
        this._loadTable.Columns.EndEdit();
      }
    }

    /// <summary>
    /// Adds one unnamed column per missing source index and maps that index to the new column's
    /// ordinal; for example, 3 mappings and a 5-cell row add two columns for sources 3 and 4.
    /// </summary>
    private void ExpandColumns(int blockColumns)
    {
      if (this._columnMappings == null)
        this._columnMappings = new List<int?>();
      if (blockColumns <= this._columnMappings.Count)
        return;
      try
      {
        this._loadTable.Columns.BeginEdit();
        while (this._columnMappings.Count < blockColumns)
        {
          Column column = this._loadTable.Columns.Add(string.Empty);
          this._columnMappings.Add(column.Ordinal);
        }
      }
      finally
      {
        this._loadTable.Columns.EndEdit();
      }
    }

    private void SyncColumns(
      CellPacketQueue blockQueue)
    {
      try
      {
        this._loadTable.Columns.BeginEdit();
        this._loadTable.Columns.AddSync(blockQueue.SchemaColumns);
        this.CreateDefaultMappings(blockQueue.SchemaColumns);
      }
      finally
      {
        this._loadTable.Columns.EndEdit();
      }
    }

    private void MapColumns(
      CellPacketQueue blockQueue)
    {
      // Without a map, Import adds the schema columns as Load does, but without clearing the
      // table.
      if (this._sourceDestMap == null)
      {
        this.CreateColumns(blockQueue);
      }
      else
      {
        try
        {
          this._loadTable.Columns.BeginEdit();
          this.CreateImportMappings(blockQueue.SchemaColumns);
        }
        finally
        {
          this._loadTable.Columns.EndEdit();
        }
      }
    }

    /// <summary>
    /// For example, a map {2, null, -1} over a four-column schema sends source 0 to table column 2,
    /// skips source 1, adds a column named after schema column 2 for source 2, and sends source 3
    /// to the column whose ID is 3, if any. A non-negative value at or past the table's column
    /// count also skips the source column.
    /// </summary>
    private void CreateImportMappings(
      ColumnCollection schemaColumns)
    {
      this._columnMappings = new List<int?>(new int?[schemaColumns.Count]);
      for (int index = 0; index < schemaColumns.Count; ++index)
      {
        Column column = null;
        if (index < this._sourceDestMap.Length)
        {
          int? mappedColumn = this._sourceDestMap[index];
          if (mappedColumn.HasValue)
          {
            if (mappedColumn.Value < 0)
              column = this._loadTable.Columns.AddNextName(schemaColumns[index].Name);
            else if (mappedColumn.Value < this._loadTable.Columns.Count)
              column = this._loadTable.Columns[mappedColumn.Value];
          }
        }
        else
          column = this._loadTable.Columns.FindID((uint) index);
        this._columnMappings[index] = column?.Ordinal;
      }
    }

    /// <summary>
    /// Maps each schema index to the table column whose ID equals that index, or to null when no
    /// column has that ID.
    /// </summary>
    private void CreateDefaultMappings(
      ColumnCollection schemaColumns)
    {
      this._columnMappings = new List<int?>(new int?[schemaColumns.Count]);
      for (int index = 0; index < schemaColumns.Count; ++index)
      {
        Column column = this._loadTable.Columns.FindID((uint) index);
        this._columnMappings[index] = column?.Ordinal;
      }
    }

    private readonly Table _loadTable;
    private readonly CellReceiver.Mode _addMode;
    private readonly int?[] _sourceDestMap;
    private List<int?> _columnMappings;
    /// <summary>
    /// Counts rows written across calls; in Refresh it is the ID of the next row to overwrite.
    /// </summary>
    private ulong _rowIndex;

    /********************************************************************************************/

    public enum Mode
    {
      Load,
      Refresh,
      Import
    }
  }

  /********************************************************************************************/
}
