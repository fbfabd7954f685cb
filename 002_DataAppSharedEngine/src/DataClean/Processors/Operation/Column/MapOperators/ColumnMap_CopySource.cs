/*
 * Copies one value from the source row, read by its ordinal, into a destination column of the
 * output row.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators
{
    public class ColumnMap_CopySource : ColumnMap_Base
    {
        #region Member Variables

        private readonly DataColumn _columnSource;

        private readonly int _ordinalSource;

        private readonly DataColumn _columnDest;

        #endregion Member Variables

        #region Constructors

        public ColumnMap_CopySource(DataColumn columnSource, DataColumn columnDest)
        {
            _columnSource = columnSource;
            // The ordinal is read once here, so every later call reads the same list position even
            // if the source column is reordered.
            _ordinalSource = columnSource.Ordinal;
            _columnDest = columnDest;
        }

        #endregion Constructors

        #region Public Properties

        public DataColumn ColumnSource
        {
            get { return _columnSource; }
        }

        public DataColumn ColumnDest
        {
            get { return _columnDest; }
        }

        #endregion Public Properties

        #region Public Methods

        public override void ProcessColumn(List<string> sourceRow, ITextRow dataRowDest)
        {
            // GetSourceValue comes from the base class and reads the list entry at the cached
            // ordinal; its handling of an out-of-range ordinal is decided there.
            var val = GetSourceValue(sourceRow, _ordinalSource);
            dataRowDest[_columnDest] = val;
        }

        #endregion Public Methods
    }
}
