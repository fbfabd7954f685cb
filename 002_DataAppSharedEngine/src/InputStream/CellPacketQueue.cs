/*
 * Passes cell packets from producers to a consumer in index order and reuses spent packets.
 * PushBlock keeps waiting packets sorted by Index. PopBlock releases only the packet whose Index
 * equals the next expected one, starting at 0. RecyclePacket returns a packet to a pool that
 * CreatePacket draws from before allocating. One lock guards both lists and the counter;
 * SchemaColumns is outside it.
 */
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataApp.Shared.Engine.InputStream
{
  /********************************************************************************************/
  public sealed class CellPacketQueue
  {
    public CellPacketQueue()
    {
    }

    /// <summary>
    /// Counts packets that are waiting but cannot yet be popped because an earlier index is
    /// missing.
    /// </summary>
    public int BlockCount
    {
      get
      {
        lock (this._scopeLock)
          return this._blockQueue.Count;
      }
    }

    public ColumnCollection SchemaColumns
    {
      get => this._schemaColumns;
      set => this._schemaColumns = value;
    }

    public CellPacket CreatePacket(
      int index,
      int width,
      int height)
    {
      CellPacket cellPacket;
      lock (this._scopeLock)
      {
        // A pooled packet is reused as it is; width and height apply only to a newly built packet.
        if (this._blockRecycle.Count > 0)
          cellPacket = this._blockRecycle.Dequeue();
        else
          cellPacket = new CellPacket(width, height);
        cellPacket.Index = index;
      }
      return cellPacket;
    }

    public void RecyclePacket(CellPacket dataBlock)
    {
      lock (this._scopeLock)
      {
        dataBlock.Index = -1;
        this._blockRecycle.Enqueue(dataBlock);
      }
    }

    public void PushBlock(CellPacket dataBlock)
    {
      lock (this._scopeLock)
      {
        if (this._blockQueue.Count == 0)
        {
          this._blockQueue.AddFirst(dataBlock);
        }
        else
        {
          LinkedListNode<CellPacket> node = this._blockQueue.First;
          // Stops at the first node whose Index is not smaller, so a packet with an equal Index
          // goes in front of it.
          for (; node != null && dataBlock.Index > node.Value.Index;
              node = node.Next)
          {
          }
          if (node == null)
            this._blockQueue.AddLast(dataBlock);
          else
            this._blockQueue.AddBefore(node, dataBlock);
        }
      }
    }

    public CellPacket PopBlock()
    {
      lock (this._scopeLock)
      {
        if (this._blockQueue.Count == 0)
          return null;
        LinkedListNode<CellPacket> first = this._blockQueue.First;
        // A gap stalls the queue: with packets 1 and 2 waiting and 0 not yet pushed, this returns
        // null until 0 arrives, and then 0, 1 and 2 come out in turn.
        if (first.Value.Index != this._nextBlock)
          return null;
        ++this._nextBlock;
        this._blockQueue.Remove(first);
        return first.Value;
      }
    }

    private ColumnCollection _schemaColumns;
    private readonly object _scopeLock = new object();
    private readonly LinkedList<CellPacket> _blockQueue =
      new LinkedList<CellPacket>();
    private readonly Queue<CellPacket> _blockRecycle =
      new Queue<CellPacket>();
    /// <summary>
    /// Index of the next packet PopBlock may release; it only increases.
    /// </summary>
    private int _nextBlock;
  }

  /********************************************************************************************/
}
