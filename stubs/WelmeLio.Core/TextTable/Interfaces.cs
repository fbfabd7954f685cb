// Stand-in for the vendor framework WelmeLio.Core (not available): the text-table interfaces.
using System;
using System.Collections.Generic;
using System.IO;
using WelmeLio.Core.TextTable.Storage.Shared.Constants;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace WelmeLio.Core.TextTable.Storage.Shared.Interface
{
    /// <summary>A column as rows see it: an ID that stays with it, a name and a position.</summary>
    public interface IColumnEx
    {
        uint ID { get; }
        string Name { get; }
        int Ordinal { get; }
    }

    /// <summary>Type description of a value.</summary>
    public interface IDatum
    {
        StorageType DataType { get; }
        int? DataSize { get; set; }
        int? DataScale { get; set; }
        bool AllowEmpty { get; }
        bool Key { get; }
        Type SystemType { get; }
    }

    public interface IDataColumn : IColumnEx, IDatum
    {
    }

    public interface IDataColumnCollection : IEnumerable<IDataColumn>
    {
        int Count { get; }
        IDataColumn this[int index] { get; }
    }

    /// <summary>A row of text cells, read and written by column or by position.</summary>
    public interface ITextRow : WelmeLio.Core.TextTable.Storage.DataStore.Interface.IDataRow
    {
        string this[int ordinal] { get; set; }
        string this[IColumnEx column] { get; set; }
    }
}

namespace WelmeLio.Core.TextTable.Storage.TextStore.Interface
{
    /// <summary>A table of text rows over one column collection.</summary>
    public interface ITextStore
    {
        IDataColumnCollection ColumnSet { get; }
        ulong NextRowID();
    }

    /// <summary>Makes the columns and rows of a store, so a store can hold its own derived types.</summary>
    public interface ITextEntityFactory
    {
        IDataColumn CreateColumn(IDataColumnCollection columnsOwner);
        IDataColumn CreateColumn(IDataColumnCollection columnsOwner, IColumnEx column);
        IDataColumn CreateColumn(IDataColumnCollection columnsOwner, BinaryReader binaryReader);
        ITextRow CreateRow(ITextStore textStore);
        ITextRow CreateRow(ITextStore textStore, ITextRow rowCopy);
        ITextRow CreateRow(ITextStore textStore, BinaryReader binaryReader);
    }
}
