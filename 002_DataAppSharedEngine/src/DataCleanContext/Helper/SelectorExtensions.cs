/*
 * Applies row and column selectors, looked up by ID through the processor context, to the
 * context's output table. The Matching methods lazily yield the output columns or rows that the
 * selector accepts, in table order. The IsMatching methods test a single column or row. A selector
 * ID that resolves to null yields nothing or false.
 */
using System;
using System.Collections.Generic;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataCleanContext.Helper
{
    public static class SelectorExtensions
    {
        #region Methods

        /// <summary>
        /// Runs deferred: the selector is resolved and the columns are scanned only when the result
        /// is enumerated. The column count is re-read on each step, so changes to the output during
        /// enumeration affect what is yielded.
        /// </summary>
        public static IEnumerable<DataColumn> MatchingDestColumns(this IProcessorContext processorContext, Guid selectorID)
        {
            var columnSelector = processorContext.ResolveColumnSelector(selectorID);
            
            if (columnSelector != null)
            {
                for (int intIndex = 0; intIndex < processorContext.Output.Columns.Count; intIndex++)
                {
                    DataColumn columnSource = processorContext.Output.Columns[intIndex];

                    if (columnSelector.IsColumnMatch(processorContext, columnSource))
                    {
                        yield return columnSource;
                    }
                }
            }
        }

        /// <summary>
        /// Follows the same pattern for rows. For example, with three rows where only the second
        /// matches, exactly one row is yielded.
        /// </summary>
        public static IEnumerable<StageRow> MatchingRows(this IProcessorContext processorContext, Guid selectorID)
        {
            var rowSelector = processorContext.ResolveRowSelector(selectorID);

            if (rowSelector != null)
            {
                for (int intIndex = 0; intIndex < processorContext.Output.Rows.Count; intIndex++)
                {
                    StageRow row = processorContext.Output.Rows[intIndex];

                    if (rowSelector.IsRowMatch(processorContext, row))
                    {
                        yield return row;
                    }
                }
            }
        }

        /// <summary>
        /// Resolves the selector on every call; a null selector gives false instead of throwing.
        /// </summary>
        public static bool IsMatchingDestColumn(this IProcessorContext processorContext, Guid selectorID, IDataColumn column)
        {
            var columnSelector = processorContext.ResolveColumnSelector(selectorID);

            if (columnSelector != null && columnSelector.IsColumnMatch(processorContext, column))
            {
                return true;
            }

            return false;
        }

        public static bool IsMatchingRow(this IProcessorContext processorContext, Guid selectorID, ITextRow row)
        {
            var rowSelector = processorContext.ResolveRowSelector(selectorID);

            if (rowSelector != null && rowSelector.IsRowMatch(processorContext, row))
            {
                return true;
            }

            return false;
        }

        #endregion
    }
}
