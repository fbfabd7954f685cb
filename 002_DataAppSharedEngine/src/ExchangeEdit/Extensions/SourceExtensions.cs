/*
 * Lazily projects each row from ISource.FetchRowText into an array ordered by a column mapping. An
 * optional predicate decides which rows are yielded. Reading stops when FetchRowText returns null.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Extensions
{
    public static class SourceExtensions
    {
        /// <summary>
        /// Read rows from the source, picking the values by the mapped column indexes
        /// </summary>
        public static IEnumerable<string[]> ReadMappedRows(this ISource source, int?[] mappings, Func<string[], bool> filerRow)
        {
            // One array is reused and yielded for every row. A caller that keeps it sees it
            // overwritten by the next row, so copy it (for example with ToArray) to keep rows.
            string[] valuesRet = new string[mappings.Length];
            List<string> rowValues;
            while ((rowValues = source.FetchRowText()) != null)
            {
                for (int nCount = 0; nCount < mappings.Length; nCount++)
                {
                    var map = mappings[nCount];
                    if (map.HasValue)
                    {
                        // A null mapping, or an index outside the row, yields null. For example,
                        // mappings {2, null, 7} over a 5-value row give [row[2] trimmed, null,
                        // null].
                        if (map >= 0 && map < rowValues.Count)
                        {
                            // Null cells stay null. Other cells lose their leading and trailing
                            // whitespace.
                            var value = rowValues[map.Value]?.Trim();
                            valuesRet[nCount] = value;
                            continue;
                        }
                    }

                    valuesRet[nCount] = null;
                }

                // With a null filter every row is yielded. Otherwise the filter sees the mapped,
                // trimmed values, not the raw row.
                if (filerRow == null || filerRow(valuesRet))
                {
                    yield return valuesRet;
                }
            }
        }
    }
}
