/*
 * Splits one column of the destination row with a splitter and spreads the pieces across the
 * destination columns. Each column except the last takes one piece, and the last takes all
 * remaining pieces, joined by the splitter's last token.
 */
using System.Collections.Generic;
using System.Text;
using WelmeLio.Core.Text.Splitter.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators
{
    public class ColumnMap_Split : ColumnMap_Base
    {
        #region Member Variables

        private readonly IDataColumn _columnSource;

        private readonly IDataColumn[] _columnsDest;

        private readonly ISplitterToken _textSplitter;

        private readonly bool _skipEmpty;

        /// <summary>
        /// Collects the overflow pieces for the last destination column and is cleared after each
        /// use.
        /// </summary>
        private readonly StringBuilder _sbFinal = new StringBuilder();

        #endregion Member Variables

        #region Constructors

        public ColumnMap_Split(IDataColumn columnSource, IDataColumn[] columnsDest, ISplitterToken textSplitter)
        {
            _columnSource = columnSource;
            _columnsDest = columnsDest;
            _textSplitter = textSplitter;
        }

        #endregion Constructors

        #region Public Methods

        public override void ProcessColumn(List<string> sourceRow, ITextRow dataRowDest)
        {
            string value;
            int splitCount;
            int lastIndex;

            value = dataRowDest[_columnSource];
            // A null or empty source leaves every destination column untouched.
            if (!string.IsNullOrEmpty(value))
            {
                splitCount = 0;
                // Splitting "a;b;c;d" into three columns, with LastToken ";", writes "a", "b" and
                // "c;d".
                lastIndex = _columnsDest.Length - 1; //last index is one less than the destination array size
                foreach (var item in _textSplitter.Split(value))
                {
                    if (!string.IsNullOrEmpty(item) || !_skipEmpty)
                    {
                        if (splitCount < lastIndex)
                        {
                            dataRowDest[_columnsDest[splitCount]] = item;
                            splitCount++;
                        }
                        else
                        {
                            if (_sbFinal.Length > 0)
                            {
                                _sbFinal.Append(_textSplitter.LastToken);
                            }
                            _sbFinal.Append(item);
                        }
                    }
                }

                // The overflow column is always written. With fewer pieces than columns, the
                // column after the last piece receives an empty string and any columns beyond it
                // keep their old values.
                dataRowDest[_columnsDest[splitCount]] = _sbFinal.ToString();
                // Clearing here keeps the shared buffer empty for the next row.
                _sbFinal.Length = 0;
            }
        }

        #endregion Public Methods
    }
}
