namespace DataApp.Shared.Engine.InputStream.Helper
{
  /********************************************************************************************/
  public static class StreamDataHelper
  {
    /// <summary>
    /// Builds a new table from the schema and drains every ready packet into it, recycling each
    /// one. Cells past the schema width go into columns named from "X", added once for the widest row.
    /// </summary>
    public static WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table ToTable(
      this DataApp.Shared.Engine.InputStream.CellPacketQueue blockQueue)
    {
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.ColumnCollection schemaColumns = blockQueue.SchemaColumns;
      int count = schemaColumns.Count;
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table table = new WelmeLio.Core.TextTable.Storage.TextStoreEditable.Table((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IColumnCollection) schemaColumns);
      DataApp.Shared.Engine.InputStream.CellPacket cellPacket;
      while ((cellPacket = blockQueue.PopBlock()) != null)
      {
        int num = 0;
        int sourceIndex = 0;
        for (; num < cellPacket.Height; ++num)
        {
          WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row row = table.CreateRow();
          table.Rows.Add(row);
          int num1 = (int) cellPacket.Store[sourceIndex];
          ++sourceIndex;
          for (int index = 0; index < num1; ++index)
          {
            WelmeLio.Core.TextTable.Storage.TextStoreEditable.Column column;
            if (index < count)
            {
              // Cells whose index is within the schema always go to the schema column, even after
              // extra columns have been added.
              column = schemaColumns[index];
            }
            else if (index < table.Columns.Count)
            {
              column = table.Columns[index];
            }
            else
            {
              try
              {
                table.Columns.BeginEdit();
                column = table.Columns.AddNextName("X");
              }
              finally
              {
                table.Columns.EndEdit();
              }
            }
            row[(WelmeLio.Core.TextTable.Storage.Shared.Interface.IColumnEx) column] =
              cellPacket.Store[sourceIndex] as string;
            ++sourceIndex;
          }
        }
        blockQueue.RecyclePacket(cellPacket);
      }
      return table;
    }
  }

  /********************************************************************************************/
}
