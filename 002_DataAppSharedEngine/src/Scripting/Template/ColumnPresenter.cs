/*
 * Wraps one source column for templates. It keeps the owning presenter, whose current dialect
 * formats the column's name and type on every read, and the column's one-based position in the
 * list that created it.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Scripting.Template
{
    /// <summary>
    /// Presenter providing the column-scope interface into the template.
    /// </summary>
    /// <typeparam name="TColumn">Type of the source column.</typeparam>
    public class ColumnPresenter<TColumn>
        where TColumn : class, IDataColumn
    {
        private readonly Presenter<TColumn> _presenter;
        private readonly TColumn _dataColumn;
        private readonly int _index;

        internal ColumnPresenter(Presenter<TColumn> presenter, TColumn dataColumn, int index)
        {
            _presenter = presenter;
            _dataColumn = dataColumn;
            // The stored position is one-based: the first column (index 0) reports Index 1. A
            // template test of Index < Count is therefore false only for the last column, which
            // gets no separator.
            _index = index + 1;
        }

        internal TColumn _Column => _dataColumn;

        public int Index => _index;

        public int Ordinal => _dataColumn.Ordinal;

        public string Name => _presenter.Dialect.FormatName(_dataColumn.Name);

        public string NameRaw => _dataColumn.Name;

        public string TypeName => _presenter.Dialect.FormatDataType(_dataColumn);
    }
}
