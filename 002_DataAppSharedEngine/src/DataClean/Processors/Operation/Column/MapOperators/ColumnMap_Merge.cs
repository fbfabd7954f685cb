/*
 * Joins several columns of the destination row into one destination column, putting the separator
 * only between non-empty values.
 */
using System.Collections.Generic;
using System.Text;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators
{
    public class ColumnMap_Merge : ColumnMap_Base
    {
        #region Member Variables

        private readonly IDataColumn[] _columnsSource;

        private readonly IDataColumn _columnDest;

        private readonly string _Separator;

        /// <summary>
        /// Reused across calls and cleared at the start of each ProcessColumn.
        /// </summary>
        private readonly StringBuilder _outputBuffer = new StringBuilder();

        #endregion Member Variables

        #region Constructors

        public ColumnMap_Merge(IDataColumn[] columnsSource, IDataColumn columnDest, string Separator)
        {
            _columnsSource = columnsSource;
            _columnDest = columnDest;
            _Separator = Separator;
        }

        #endregion Constructors

        #region Public Methods

        public override void ProcessColumn(List<string> sourceRow, ITextRow dataRowDest)
        {
            string value;
            int c;
            c = 0;
            _outputBuffer.Length = 0;
            for (; c < _columnsSource.Length; c++)
            {
                // Values come from the destination row, not from sourceRow, so the merged columns
                // must already have been written for this row by earlier maps.
                value = dataRowDest[_columnsSource[c]];
                if (!string.IsNullOrEmpty(value))
                {
                    // Null and empty values are skipped without leaving a gap: values "a", empty
                    // and "b" with separator "," give "a,b", and if every value is empty the
                    // column receives an empty string.
                    if (_outputBuffer.Length > 0)
                    {
                        _outputBuffer.Append(_Separator);
                    }

                    _outputBuffer.Append(value); // append text to accumulator
                }
            }//END FOR

            dataRowDest[_columnDest] = _outputBuffer.ToString();
        }

        #endregion Public Methods
    }
}
