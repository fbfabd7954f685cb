/*
 * Holds one numbered batch of streamed cells in a flat object array, first sized for (width + 1) ×
 * (height + 1) entries. Consumers read it row by row as a boxed cell count followed by that many
 * values.
 */
namespace DataApp.Shared.Engine.InputStream
{
  /********************************************************************************************/
  public sealed class CellPacket
  {
    internal CellPacket(int width, int height)
    {
      this._width = width;
      this._height = height;
      this._dataStore = new object[(this._width + 1) * (this._height + 1)];
    }

    public int Index
    {
      get => this._index;
      internal set => this._index = value;
    }

    public int Height => this._height;

    public object[] Store => this._dataStore;

    /// <summary>
    /// Grows the store when requiredSize exceeds it; for example, a store of 12 with width 2 and a
    /// required size of 20 sets width to 8 and resizes to 12 + 9 × 4 = 48.
    /// </summary>
    public void CheckSize(int requiredSize)
    {
      if (requiredSize <= this._dataStore.Length)
        return;
      this._width = System.Math.Max(this._width, requiredSize - this._dataStore.Length);
      int length = this._dataStore.Length + (this._width + 1) * 4;
      System.Array.Resize<object>(ref this._dataStore, length);
    }

    /// <summary>
    /// Only lowers Height, the number of rows consumers read; the store keeps its size.
    /// </summary>
    public void Trim(int height)
    {
      if (height >= this._height)
        return;
      this._height = height;
    }

    private int _index;
    private int _width;
    private int _height;
    private object[] _dataStore;
  }

  /********************************************************************************************/
}
