/*
 * Holds the template's current row and formats its cells through the owning presenter's dialect;
 * the presenter advances it by one row for each MoveNext call.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.Scripting.Template
{
    public class RowPresenter<TColumn>
        where TColumn : class, IDataColumn
    {
        private readonly Presenter<TColumn> _presenter;
        private ITextRow _dataRow;
        /// <summary>
        /// Starts at -1 so the first advance gives the first row Index 0, unlike the one-based
        /// column Index.
        /// </summary>
        private int _rowNumber = -1;

        public RowPresenter(Presenter<TColumn> presenter)
        {
            _presenter = presenter;
        }

        public int Index => _rowNumber;

        public object this[int index] => _dataRow[index];

        /// <summary>
        /// Reads the cell text by its column and passes both to the dialect, so CSV, HTML or JSON
        /// escaping applies cell by cell.
        /// </summary>
        public string this[ColumnPresenter<TColumn> column] => _presenter.Dialect.FormatData(column._Column, _dataRow[column._Column]);

        internal void _MoveNext(ITextRow dataRow)
        {
            _dataRow = dataRow;
            _rowNumber++;
        }
    }
}
