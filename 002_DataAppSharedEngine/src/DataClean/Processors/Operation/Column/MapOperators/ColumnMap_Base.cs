/*
 * Base type for per-row column maps. Each subclass writes into the destination row in
 * ProcessColumn, and GetSourceValue gives it a read of the source row that returns null instead of
 * failing when the row has no value at that position.
 */
#region Imports

using System.Collections.Generic;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators
{
    public abstract class ColumnMap_Base
    {
        #region Construction

        protected ColumnMap_Base()
        { }

        #endregion

        #region Processing


        /// <summary>
        /// Called for each row. An implementation reads from sourceRow and assigns into
        /// dataRowDest.
        /// </summary>
        public abstract void ProcessColumn( List<string> sourceRow, ITextRow dataRowDest);

        /// <summary>
        /// Returns null for a null row, an empty row, or an index at or past the end. For example,
        /// a 3-value row read at index 3 gives null.
        /// </summary>
        protected string GetSourceValue( List<string> rowDataSource, int index)
        {
            if (rowDataSource == null) return null;
            if (rowDataSource.Count == 0) return null;
            if (index >= rowDataSource.Count) return null;

            return rowDataSource[index];
        }

        #endregion
    }
}
