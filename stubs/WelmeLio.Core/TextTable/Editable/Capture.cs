// Stand-in for the vendor framework WelmeLio.Core (not available): the record of the edits made to a
// table between BeginCapture and EndCapture, which can be played backwards for undo.
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface
{
    /// <summary>Edits recorded on a table.</summary>
    public interface IEditCapture
    {
        int ChangeCount { get; }

        /// <summary>Undoes the edits, last first, and gives the record of that undoing (reversing it redoes them).</summary>
        IEditCapture ReverseChanges();
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture
{
    /// <summary>One recorded edit and how to take it back.</summary>
    internal abstract class EditChange
    {
        internal abstract void Revert();
    }

    internal sealed class CellChange : EditChange
    {
        private readonly Row _row;
        private readonly uint _columnID;
        private readonly string _oldValue;

        internal CellChange(Row row, uint columnID, string oldValue)
        {
            _row = row;
            _columnID = columnID;
            _oldValue = oldValue;
        }

        internal override void Revert() => _row.SetCell(_columnID, _oldValue);
    }

    internal sealed class RowInserted : EditChange
    {
        private readonly RowCollection _rows;
        private readonly int _index;

        internal RowInserted(RowCollection rows, int index)
        {
            _rows = rows;
            _index = index;
        }

        internal override void Revert() => _rows.RemoveCore(_index);
    }

    internal sealed class RowRemoved : EditChange
    {
        private readonly RowCollection _rows;
        private readonly int _index;
        private readonly Row _row;

        internal RowRemoved(RowCollection rows, int index, Row row)
        {
            _rows = rows;
            _index = index;
            _row = row;
        }

        internal override void Revert() => _rows.InsertCore(_index, _row);
    }

    internal sealed class ColumnInserted : EditChange
    {
        private readonly ColumnCollection _columns;
        private readonly Column _column;

        internal ColumnInserted(ColumnCollection columns, Column column)
        {
            _columns = columns;
            _column = column;
        }

        internal override void Revert() => _columns.Remove(_column);
    }

    internal sealed class ColumnRemoved : EditChange
    {
        private readonly ColumnCollection _columns;
        private readonly int _index;
        private readonly Column _column;

        internal ColumnRemoved(ColumnCollection columns, int index, Column column)
        {
            _columns = columns;
            _index = index;
            _column = column;
        }

        internal override void Revert() => _columns.InsertExisting(_index, _column);
    }

    internal sealed class ColumnMoved : EditChange
    {
        private readonly Column _column;
        private readonly int _oldIndex;

        internal ColumnMoved(Column column, int oldIndex)
        {
            _column = column;
            _oldIndex = oldIndex;
        }

        internal override void Revert() => _column.MoveItemTo(_oldIndex);
    }

    /// <summary>The edits recorded on one table.</summary>
    internal sealed class EditCapture : IEditCapture
    {
        private readonly Table _table;
        private readonly List<EditChange> _changes = new List<EditChange>();

        internal EditCapture(Table table)
        {
            _table = table;
        }

        public int ChangeCount => _changes.Count;

        internal void Add(EditChange change) => _changes.Add(change);

        public IEditCapture ReverseChanges()
        {
            var outer = _table.ActiveCapture;
            _table.BeginCapture();
            try
            {
                for (int index = _changes.Count - 1; index >= 0; index--)
                    _changes[index].Revert();
                return _table.EndCapture();
            }
            finally
            {
                _table.ActiveCapture = outer;
            }
        }
    }
}
