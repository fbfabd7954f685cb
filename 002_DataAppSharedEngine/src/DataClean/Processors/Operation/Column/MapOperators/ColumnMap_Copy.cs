/*
 * Maps one source-row position straight to one destination column. For each row, ProcessColumn
 * assigns the value at the fixed ordinal, or null when the row is too short.
 * ProcessorOperationColumn_Copy creates one of these for each copy made with Clone fill.
 */
#region Imports

using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System.Collections.Generic;

#endregion


namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators
{
    public class ColumnMap_Copy
        : ColumnMap_Base
    {
        #region Variables

        /// <summary>
        /// Position in the source row list. It is fixed at construction and is not re-resolved if
        /// columns move later.
        /// </summary>
        private readonly int            _ordinalSource;
        private readonly IDataColumn _columnDest;

        #endregion

        #region Construction

        public ColumnMap_Copy( int ordinalSource, IDataColumn columnDest)
        {
            _ordinalSource = ordinalSource;
            _columnDest    = columnDest;
        }

        #endregion
        #region Processing

        /// <summary>
        /// A short row writes null into the destination. For example, ordinal 5 against a 4-value
        /// row yields null.
        /// </summary>
        public override void ProcessColumn( List<string> sourceRow, ITextRow dataRowDest)
            => dataRowDest[ _columnDest] = GetSourceValue( sourceRow, _ordinalSource);

        #endregion
    }
}
