/*
 * Writes the same fixed text into one destination column for every row, ignoring the source row.
 */
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators
{
    public class ColumnMap_Value : ColumnMap_Base
    {
        #region Member Variables

        private readonly string _valueSource;
        private readonly DataColumn _columnDest;

        #endregion Member Variables

        #region Constructors

        public ColumnMap_Value(string valueSource, DataColumn columnDest)
        {
            _valueSource = valueSource;
            _columnDest = columnDest;
        }

        #endregion Constructors

        #region Public Methods

        public override void ProcessColumn(List<string> sourceRow, ITextRow dataRowDest)
        {
            // The value is fixed in the constructor, so every processed row receives identical
            // text, including null if null was passed.
            dataRowDest[_columnDest] = _valueSource;
        }

        #endregion Public Methods
    }
}
