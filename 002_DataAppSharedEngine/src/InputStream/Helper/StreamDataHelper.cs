/*
 * Builds a standalone table from the packets a CellPacketQueue has ready, without a CellReceiver.
 * It reads the same packet layout, a boxed cell count per row followed by its values, and returns
 * each drained packet to the queue's pool.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.InputStream.Helper
{
  /********************************************************************************************/
  public static class StreamDataHelper
  {
    /// <summary>
    /// Builds a new table from the schema and drains every ready packet into it, recycling each
    /// one. Cells past the schema width go into columns named from "X", added once for the widest row.
    /// </summary>
    public static Table ToTable(
      this CellPacketQueue blockQueue)
    {
      // SchemaColumns must be set, or reading Count throws.
      ColumnCollection schemaColumns = blockQueue.SchemaColumns;
      int schemaWidth = schemaColumns.Count;
      Table table = new Table(schemaColumns);
      CellPacket cellPacket;
      // Only packets in consecutive index order come out, so any packets behind a missing index
      // stay queued and are absent from the table.
      while ((cellPacket = blockQueue.PopBlock()) != null)
      {
        int packetRow = 0;
        int sourceIndex = 0;
        for (; packetRow < cellPacket.Height; ++packetRow)
        {
          Row row = table.CreateRow();
          table.Rows.Add(row);
          int cellCount = (int) cellPacket.Store[sourceIndex];
          ++sourceIndex;
          for (int index = 0; index < cellCount; ++index)
          {
            Column column;
            if (index < schemaWidth)
            {
              // Cells within the schema width use the schema's column objects directly; wider
              // cells reuse a column already added for an earlier wide row.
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
            // Values that are not strings are stored as null.
            row[column] =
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
