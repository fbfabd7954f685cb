// Stand-in for the vendor framework WelmeLio.Core (not available): the change events of the editable
// text table (columns, single rows and blocks of rows) and the row collection interface they name.
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>The rows of a table or view, as the sender of row change events.</summary>
    public interface IRowCollection
    {
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Events
{
    /// <summary>
    /// How the columns changed. The grid models of the project name these in two spellings; the
    /// upper-case names are the same values as the mixed-case ones where they mean the same.
    /// </summary>
    public enum ColumnChangeType
    {
        Insert,
        Delete,
        DeleteAt,
        Clear,
        MOVE,
        NAME,
        TYPE,
        WIDTH,
        ALIGNMENT,
        BOUNDS,
        ADD_REMOVE = Insert
    }

    /// <summary>How one row changed (added, removed, replaced or removed by index).</summary>
    public enum RowChangeType
    {
        Add,
        Remove,
        Replace,
        DeleteAt,
        VALUE,
        STATE,
        TEXT_DECORATION,
        MOVE,
        BOUNDS,
        ADD_REMOVE = Add
    }

    /// <summary>A block of rows was added, removed or reordered (one value under both names).</summary>
    public enum RowBlockChangeType
    {
        AppendBlock,
        ADD_REMOVE = AppendBlock
    }

    public class ColumnChangeEventArgs : System.EventArgs
    {
        public ColumnChangeEventArgs(ColumnChangeType change) => Change = change;

        public ColumnChangeType Change { get; }
    }

    public class RowChangeEventArgs : System.EventArgs
    {
        public RowChangeEventArgs(RowChangeType change) => Change = change;

        public RowChangeType Change { get; }
    }

    public class RowBlockChangeEventArgs : System.EventArgs
    {
        public RowBlockChangeEventArgs(RowBlockChangeType change) => Change = change;

        public RowBlockChangeType Change { get; }
    }

    public delegate void ColumnChangeEventHandler(IColumnCollection sender, ColumnChangeEventArgs e);

    public delegate void RowChangeEventHandler(IRowCollection sender, RowChangeEventArgs e);

    public delegate void RowBlockChangeEventHandler(IRowCollection sender, RowBlockChangeEventArgs e);
}
