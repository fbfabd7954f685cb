namespace DataApp.Shared.Engine.InputStream
{
  /********************************************************************************************/
  public sealed class CellPacketQueue
  {
    public CellPacketQueue()
    {
    }

    public int BlockCount
    {
      get
      {
        // Every member that touches either queue takes the same lock, so producers and the
        // consumer can run on different threads.
        lock (this._scopeLock)
          return this._blockQueue.Count;
      }
    }

    public WelmeLio.Core.TextTable.Storage.TextStoreEditable.ColumnCollection SchemaColumns
    {
      get => this._schemaColumns;
      set => this._schemaColumns = value;
    }

    /// <summary>
    /// Recycled packets keep their earlier size, so width and height only apply to new packets.
    /// Callers should check the size with CheckSize.
    /// </summary>
    public DataApp.Shared.Engine.InputStream.CellPacket CreatePacket(
      int index,
      int width,
      int height)
    {
      DataApp.Shared.Engine.InputStream.CellPacket cellPacket;
      lock (this._scopeLock)
      {
        if (this._blockRecycle.Count > 0)
          cellPacket = this._blockRecycle.Dequeue();
        else
          cellPacket = new DataApp.Shared.Engine.InputStream.CellPacket(width, height);
        cellPacket.Index = index;
      }
      return cellPacket;
    }

    public void RecyclePacket(DataApp.Shared.Engine.InputStream.CellPacket dataBlock)
    {
      lock (this._scopeLock)
      {
        // Marks the packet as free, so it cannot match any real index.
        dataBlock.Index = -1;
        this._blockRecycle.Enqueue(dataBlock);
      }
    }

    /// <summary>
    /// Keeps the queue sorted by Index. Equal indexes are placed before the existing entry.
    /// </summary>
    public void PushBlock(DataApp.Shared.Engine.InputStream.CellPacket dataBlock)
    {
      lock (this._scopeLock)
      {
        if (this._blockQueue.Count == 0)
        {
          this._blockQueue.AddFirst(dataBlock);
        }
        else
        {
          System.Collections.Generic.LinkedListNode<DataApp.Shared.Engine.InputStream.CellPacket> linkedListNode = this._blockQueue.First;
          for (; linkedListNode != null && dataBlock.Index > linkedListNode.Value.Index;
              linkedListNode = linkedListNode.Next)
          {
          }
          if (linkedListNode == null)
            this._blockQueue.AddLast(dataBlock);
          else
            this._blockQueue.AddBefore(linkedListNode, dataBlock);
        }
      }
    }

    /// <summary>
    /// Returns null when the lowest index is not the next expected one, so packets always come out
    /// strictly in order even when they arrive out of order. An index that never arrives holds back
    /// everything after it.
    /// </summary>
    public DataApp.Shared.Engine.InputStream.CellPacket PopBlock()
    {
      lock (this._scopeLock)
      {
        if (this._blockQueue.Count == 0)
          return (DataApp.Shared.Engine.InputStream.CellPacket) null;
        System.Collections.Generic.LinkedListNode<DataApp.Shared.Engine.InputStream.CellPacket> first = this._blockQueue.First;
        if (first.Value.Index != this._nextBlock)
          return (DataApp.Shared.Engine.InputStream.CellPacket) null;
        ++this._nextBlock;
        this._blockQueue.Remove(first);
        return first.Value;
      }
    }

    private WelmeLio.Core.TextTable.Storage.TextStoreEditable.ColumnCollection _schemaColumns;
    private readonly object _scopeLock = new object();
    private readonly System.Collections.Generic.LinkedList<DataApp.Shared.Engine.InputStream.CellPacket> _blockQueue =
      new System.Collections.Generic.LinkedList<DataApp.Shared.Engine.InputStream.CellPacket>();
    private readonly System.Collections.Generic.Queue<DataApp.Shared.Engine.InputStream.CellPacket> _blockRecycle =
      new System.Collections.Generic.Queue<DataApp.Shared.Engine.InputStream.CellPacket>();
    private int _nextBlock;
  }

  /********************************************************************************************/
}
