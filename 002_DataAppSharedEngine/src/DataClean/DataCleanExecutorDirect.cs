/*
 * Turns the column and row selector rules of one or more DataCleanRules into processor instances
 * and indexes them by processor ID, so callers can later look a selector up by Guid through its
 * interface type. Processors are created once, in the constructor, and the two dictionaries are
 * not changed afterwards. An unknown ID resolves to null rather than throwing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared;

namespace DataApp.Shared.Engine.DataClean
{
    public class DataCleanExecutorDirect
    {
        private readonly Dictionary<Guid, ProcessorSelectionColumn_Base> _dictColumnSelectors;
        private readonly Dictionary<Guid, ProcessorSelectionRow_Base> _dictRowSelectors;

        public DataCleanExecutorDirect(DataCleanRules dataCleaner)
        {
            // A null rule set yields two empty tables, so every later lookup returns null.
            if(dataCleaner == null)
            {
                _dictColumnSelectors = new Dictionary<Guid, ProcessorSelectionColumn_Base>();
                _dictRowSelectors = new Dictionary<Guid, ProcessorSelectionRow_Base>();
            }
            else
            {
                // ToDictionary throws if two processors share an ID, and Cast throws if a created
                // processor is not a column selector processor.
                _dictColumnSelectors = dataCleaner.ColumnSelectors.Select(columnSelect => columnSelect.CreateProcessor())
                                                  .Cast<ProcessorSelectionColumn_Base>()
                                                  .ToDictionary((proc) => proc.ID);

                _dictRowSelectors = dataCleaner.RowSelectors.Select(rowSelect => rowSelect.CreateProcessor())
                                               .Cast<ProcessorSelectionRow_Base>()
                                               .ToDictionary((proc) => proc.ID);
            }
        }

        /// <summary>
        /// Merges several rule sets; null entries are skipped, and an ID seen again replaces the
        /// earlier processor, so the last rule set wins.
        /// </summary>
        public DataCleanExecutorDirect(IEnumerable<DataCleanRules> dataCleaners)
        {
            _dictColumnSelectors = new Dictionary<Guid, ProcessorSelectionColumn_Base>();
            _dictRowSelectors = new Dictionary<Guid, ProcessorSelectionRow_Base>();

            foreach (var cleaner in dataCleaners)
            {
                if (cleaner == null) continue;
                foreach (var procColumnSelect in cleaner.ColumnSelectors.Select(columnSelect => columnSelect.CreateProcessor()).Cast<ProcessorSelectionColumn_Base>())
                {
                    _dictColumnSelectors[procColumnSelect.ID] = procColumnSelect;
                }

                foreach (var procRowSelect in cleaner.RowSelectors.Select(rowSelect => rowSelect.CreateProcessor()).Cast<ProcessorSelectionRow_Base>())
                {
                    _dictRowSelectors[procRowSelect.ID] = procRowSelect;
                }
            }
        }

        /// <summary>
        /// Returns the processor under the IRowSelector interface, or null when no row selector has
        /// this ID.
        /// </summary>
        public IRowSelector ResolveRowSelector(Guid selectorID)
        {
            if (_dictRowSelectors.TryGetValue(selectorID, out var procRowSelector))
                return procRowSelector;

            return null;
        }

        public IColumnSelector ResolveColumnSelector(Guid selectorID)
        {
            if (_dictColumnSelectors.TryGetValue(selectorID, out var procColumnSelector))
                return procColumnSelector;

            return null;
        }
    }
}
