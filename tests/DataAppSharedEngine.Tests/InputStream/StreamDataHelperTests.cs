/*
 * Tests that CellPacketQueue.ToTable builds one table from packets pushed out of index order. Rows
 * are sorted by packet index, overflow columns are named beyond the schema, and consumed packets
 * are recycled through CreatePacket. The Packet helper fills Store flat, storing each row's cell
 * count and then its cells.
 */
using System.Linq;
using DataApp.Shared.Engine.InputStream;
using DataApp.Shared.Engine.InputStream.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using Xunit;

namespace DataAppSharedEngine.Tests.InputStream;

public class StreamDataHelperTests
{
    /// <summary>A packet holding each row as its cell count followed by the cells.</summary>
    private static CellPacket Packet(CellPacketQueue queue, int index, params string[][] rows)
    {
        var packet = queue.CreatePacket(index, rows.Max(r => r.Length), rows.Length);
        int slot = 0;
        foreach (var row in rows)
        {
            packet.Store[slot++] = row.Length;
            foreach (var cell in row)
                packet.Store[slot++] = cell;
        }
        return packet;
    }

    [Fact]
    public void ToTable_RowsInPacketOrderWithOverflowColumnsAddedOnce()
    {
        var schema = new ColumnCollection();
        schema.Add("a"); schema.Add("b");
        var queue = new CellPacketQueue { SchemaColumns = schema };
        // The later packet is pushed first, so ToTable must order by index, not by arrival.
        var late = Packet(queue, 1, new[] { "a3", "b3", "c3", "d3" });
        var first = Packet(queue, 0, new[] { "a1", "b1" }, new[] { "a2", "b2", "c2" });
        queue.PushBlock(late);
        queue.PushBlock(first);

        var table = queue.ToTable();

        // A row with 3 cells adds column X and one with 4 adds X1. Each extra column is created
        // once, not per row.
        Assert.Equal(new[] { "a", "b", "X", "X1" }, table.Columns.Select(c => c.Name));
        // Cells beyond a row's length are empty, so "a1|b1||" pads to four columns.
        Assert.Equal(new[] { "a1|b1||", "a2|b2|c2|", "a3|b3|c3|d3" },
                     table.Rows.Select(r => string.Join("|", Enumerable.Range(0, 4).Select(i => r[i]))));
        Assert.Equal(0, queue.BlockCount);
        // ToTable empties the queue and returns its packets for reuse, so the next two
        // CreatePacket calls hand back first and then late.
        Assert.Same(first, queue.CreatePacket(2, 1, 1));
        Assert.Same(late, queue.CreatePacket(3, 1, 1));
    }
}
