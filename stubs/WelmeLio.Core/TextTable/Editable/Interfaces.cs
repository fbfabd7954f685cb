// Stand-in for the vendor framework WelmeLio.Core (not available): the interfaces of the editable
// text table (column sets, cell sources, cells and cell iterators).
using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces
{
    /// <summary>An ordered set of columns, each with an ID unique in the set.</summary>
    public interface IColumnCollection : IEnumerable<Column>
    {
        int Count { get; }
        Column this[int index] { get; }
        Column Add(string name);
        Column FindID(uint columnID);
        bool IsIndexInRange(int index);
    }

    /// <summary>Columns and rows that cells can be read from.</summary>
    public interface ICellSource
    {
        IColumnCollection Columns { get; }
        RowCollection Rows { get; }
    }

    /// <summary>A table or view that can be exported or reported.</summary>
    public interface IReportSource : ICellSource
    {
    }

    /// <summary>A cell position: row and column index.</summary>
    public interface ICell
    {
        int Row { get; }
        int Column { get; }
    }

    public interface ICellIterator
    {
        IEnumerable<ICell> Cells();
    }

    /// <summary>Walks cells of a source; <see cref="Column"/> is the column of the cells walked.</summary>
    public interface ICellIteratorSource
    {
        Column Column { get; }
    }

    /// <summary>The grid side of a view's column widths (set on the view's ViewColumns).</summary>
    public interface IColumnWidthContainer
    {
    }
}
