using System;

namespace DataApp.Shared.Engine.InputStream
{
  /********************************************************************************************/
  public sealed class CellReceiver
  {
    public CellReceiver(
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table loadTable,
      CellReceiver.Mode addMode)
    {
      this._loadTable = loadTable;
      this._addMode = addMode;
    }

    public CellReceiver(
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table loadTable,
      int?[] sourceDestMap)
    {
      this._loadTable = loadTable;
      this._addMode = CellReceiver.Mode.Import;
      this._sourceDestMap = sourceDestMap;
    }

    public WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table LoadTable => this._loadTable;

    public CellReceiver.Mode AddMode => this._addMode;

    public bool ProcessQueue(
      DataApp.Shared.Engine.InputStream.CellPacketQueue blockQueue,
      System.TimeSpan? maxTime)
    {
      return this.UpdateNewRows(blockQueue, maxTime);
    }

    /// <summary>
    /// Each row in a packet is stored as a cell count followed by that many cells. Packets are
    /// applied in order until the queue is empty, the next packet is not ready, or maxTime has run
    /// out. Returns true while packets are still waiting, so the caller knows to call again.
    /// </summary>
    private bool UpdateNewRows(
      DataApp.Shared.Engine.InputStream.CellPacketQueue blockQueue,
      System.TimeSpan? maxTime)
    {
      DateTime now1 = DateTime.Now;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row row;
      DataApp.Shared.Engine.InputStream.CellPacket next;
      // Column setup runs once, before the first row, so mappings exist before any cell is
      // written.
      if (this._columnMappings == null)
        this.UpdateColumns(blockQueue);
      int num1 = 0;
      while ((next = blockQueue.PopBlock()) != null)
      {
        int num2 = 0;
        int sourceIndex = 0;
        for (; num2 < next.Height; ++num2)
        {
          row = this.ResolveTargetRow(this._rowIndex);
          int num3 = (int) next.Store[sourceIndex];
          // Rows wider than the current mappings get new unnamed columns first, so
          // ResolveTargetColumn never skips them.
          this.ExpandColumns(num3);
          ++sourceIndex;
          for (int sourceColumn = 0; sourceColumn < num3; ++sourceColumn)
          {
            column = this.ResolveTargetColumn(sourceColumn);
            // Unmapped source columns are skipped, but sourceIndex still moves on so the following
            // cells stay aligned.
            if (column != null)
              row[(WelmeLio.Core.TextTable.Storage.Shared.Interface.IColumnEx) column] =
                next.Store[sourceIndex] as string;
            ++sourceIndex;
          }
          ++this._rowIndex;
        }
        blockQueue.RecyclePacket(next);
        ++num1;
        // The time check runs only after a whole packet, so one call can run past maxTime by a
        // single packet.
        if (maxTime.HasValue)
        {
          DateTime now2 = DateTime.Now;
          TimeSpan? nullable = new TimeSpan?();
          TimeSpan timeSpan1 = now2 - now1;
          TimeSpan? nullable1 = maxTime;
          nullable = nullable1.HasValue
            ? new TimeSpan?(timeSpan1 - nullable1.GetValueOrDefault())
            : new TimeSpan?();
          TimeSpan timeSpan2 = TimeSpan.Zero;
          if ((nullable.HasValue ? new bool?(nullable.GetValueOrDefault() >= timeSpan2) : new bool?()).GetValueOrDefault())
            break;
        }
      }
      return blockQueue.BlockCount > 0;
    }

    /// <summary>
    /// In Refresh mode the row with the running index is reused when it exists. Otherwise, and in
    /// every other mode, a new row is appended.
    /// </summary>
    private WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row ResolveTargetRow(
      ulong rowIndex)
    {
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row row = (WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row) null;
      if (this._addMode == CellReceiver.Mode.Refresh)
        row = this._loadTable.Rows.FindID(rowIndex);
      if (row == null)
      {
        row = this._loadTable.CreateRow();
        this._loadTable.Rows.Add(row);
      }
      return row;
    }

    private WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column ResolveTargetColumn(
      int sourceColumn)
    {
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column = (WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column) null;
      if (sourceColumn < this._columnMappings.Count)
      {
        int? columnMapping = this._columnMappings[sourceColumn];
        if (columnMapping.HasValue)
          column = this._loadTable.Columns[columnMapping.Value];
      }
      return column;
    }

    private void UpdateColumns(
      DataApp.Shared.Engine.InputStream.CellPacketQueue blockQueue)
    {
      // With no schema, the mappings stay unset until ExpandColumns creates them.
      if (blockQueue.SchemaColumns == null)
        return;
      switch (this._addMode)
      {
        case CellReceiver.Mode.Load:
          // Load discards the table's current contents before copying the schema.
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
      DataApp.Shared.Engine.InputStream.CellPacketQueue blockQueue)
    {
      try
      {
        this._loadTable.Columns.BeginEdit();
        this._loadTable.Columns.AddCopy((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IColumnCollection) blockQueue.SchemaColumns);
        this.CreateDefaultMappings(blockQueue.SchemaColumns);
      }
      finally
      {
        this._loadTable.Columns.EndEdit();
      }
    }

    /// <summary>
    /// Adds unnamed columns until every source column has a mapping.
    /// </summary>
    private void ExpandColumns(int blockColumns)
    {
      if (this._columnMappings == null)
        this._columnMappings = new System.Collections.Generic.List<int?>();
      if (blockColumns <= this._columnMappings.Count)
        return;
      try
      {
        this._loadTable.Columns.BeginEdit();
        while (this._columnMappings.Count < blockColumns)
        {
          string columnName = string.Empty;
          WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column = this._loadTable.Columns.Add(columnName);
          this._columnMappings.Add(new int?(column.Ordinal));
        }
      }
      finally
      {
        this._loadTable.Columns.EndEdit();
      }
    }

    private void SyncColumns(
      DataApp.Shared.Engine.InputStream.CellPacketQueue blockQueue)
    {
      try
      {
        this._loadTable.Columns.BeginEdit();
        this._loadTable.Columns.AddSync((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IColumnCollection) blockQueue.SchemaColumns);
        this.CreateDefaultMappings(blockQueue.SchemaColumns);
      }
      finally
      {
        this._loadTable.Columns.EndEdit();
      }
    }

    /// <summary>
    /// Without a map, import behaves like a load but keeps the existing rows.
    /// </summary>
    private void MapColumns(
      DataApp.Shared.Engine.InputStream.CellPacketQueue blockQueue)
    {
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
    /// In the map, a negative entry adds a new column named after the source column, an in-range
    /// entry points at an existing column, and null or out-of-range entries leave the column
    /// unmapped. Source columns beyond the map fall back to a lookup by ID.
    /// </summary>
    private void CreateImportMappings(
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.ColumnCollection schemaColumns)
    {
      this._columnMappings = new System.Collections.Generic.List<int?>((System.Collections.Generic.IEnumerable<int?>) new int?[schemaColumns.Count]);
      for (int index = 0; index < schemaColumns.Count; ++index)
      {
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column = (WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column) null;
        if (index < this._sourceDestMap.Length)
        {
          int? nullable = this._sourceDestMap[index];
          if (nullable.HasValue)
          {
            if (nullable.Value < 0)
              column = this._loadTable.Columns.AddNextName(schemaColumns[index].Name);
            else if (nullable.Value < this._loadTable.Columns.Count)
              column = this._loadTable.Columns[nullable.Value];
          }
        }
        else
          column = this._loadTable.Columns.FindID((uint) index);
        this._columnMappings[index] = column?.Ordinal;
      }
    }

    /// <summary>
    /// Each source index is mapped to the table column with the same ID, or left null when there is
    /// none.
    /// </summary>
    private void CreateDefaultMappings(
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.ColumnCollection schemaColumns)
    {
      this._columnMappings = new System.Collections.Generic.List<int?>((System.Collections.Generic.IEnumerable<int?>) new int?[schemaColumns.Count]);
      for (int index = 0; index < schemaColumns.Count; ++index)
      {
        WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column = this._loadTable.Columns.FindID((uint) index);
        this._columnMappings[index] = column?.Ordinal;
      }
    }

    private readonly WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table _loadTable;
    private readonly CellReceiver.Mode _addMode;
    private readonly int?[] _sourceDestMap;
    private System.Collections.Generic.List<int?> _columnMappings;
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
