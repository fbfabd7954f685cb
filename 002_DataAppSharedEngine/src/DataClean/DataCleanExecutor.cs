/*
 * Builds live processor objects from one or more DataCleanRules and runs them over a shared
 * IProcessorContext. Selectors are kept by ID so operators and callers can look them up. Column,
 * row and cell operators are kept in rule order, and rules that are disabled or not executable are
 * dropped. The public methods cover a run: Initialise, the column-name, column, row and cell
 * phases, then Finalize. Column selectors are reset between column operators and after header
 * renaming, so any state they hold does not carry into the next pass.
 */
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Interface;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Shared;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean
{
    public class DataCleanExecutor
    {
        /// <summary>
        /// Selectors keyed by processor ID, which operators refer to through RowSelectorID and
        /// ColumnSelectorID and which ResolveColumnSelector and ResolveRowSelector look up; unlike
        /// operators, every selector is built, with no Enabled or IsExecutable filter.
        /// </summary>
        private readonly Dictionary<Guid, ProcessorSelectionColumn_Base> _dictColumnSelectors;
        private readonly Dictionary<Guid, ProcessorSelectionRow_Base> _dictRowSelectors;
        /// <summary>
        /// Operators are stored in the order of their rules, and the Execute methods run them in
        /// that order.
        /// </summary>
        private readonly List<ProcessorOperationColumn_Base> _listColumnOperations;
        private readonly List<ProcessorOperationRow_Base> _listRowOperations;
        private readonly List<ProcessorOperationCell_Base> _listCellOperations;

        /// <summary>
        /// Gives an executor with empty collections, so IsEmpty returns true and every Execute
        /// method does nothing.
        /// </summary>
        public DataCleanExecutor()
            : this((DataCleanRules)null)
        {
        }

        /// <summary>
        /// A null rule set gives the same empty executor as the parameterless constructor;
        /// otherwise each selector and each enabled, executable operator becomes a processor, and
        /// Cast throws if CreateProcessor returns an object of another processor type.
        /// </summary>
        internal DataCleanExecutor(DataCleanRules dataCleaner)
        {
            if (dataCleaner == null)
            {
                _dictColumnSelectors = new Dictionary<Guid, ProcessorSelectionColumn_Base>();
                _dictRowSelectors = new Dictionary<Guid, ProcessorSelectionRow_Base>();
                _listColumnOperations = new List<ProcessorOperationColumn_Base>();
                _listRowOperations = new List<ProcessorOperationRow_Base>();
                _listCellOperations = new List<ProcessorOperationCell_Base>();
                return;
            }
            // ToDictionary throws when two selectors share an ID, whereas the multi-set
            // constructor lets the later one win.
            _dictColumnSelectors = dataCleaner.ColumnSelectors
            .Select(columnSelect => columnSelect.CreateProcessor())
            .Cast<ProcessorSelectionColumn_Base>()
            .ToDictionary(proc => proc.ID);
            _dictRowSelectors = dataCleaner.RowSelectors
            .Select(rowSelect => rowSelect.CreateProcessor())
            .Cast<ProcessorSelectionRow_Base>()
            .ToDictionary(proc => proc.ID);

            _listColumnOperations = dataCleaner.ColumnOperators
            .Where(rule => rule.Enabled && rule.IsExecutable)
            .Select(columnRule => columnRule.CreateProcessor()).Cast<ProcessorOperationColumn_Base>().ToList();
            _listRowOperations = dataCleaner.RowOperators
            .Where(rule => rule.Enabled && rule.IsExecutable)
            .Select(rowRule => rowRule.CreateProcessor()).Cast<ProcessorOperationRow_Base>().ToList();
            _listCellOperations = dataCleaner.CellOperators
            .Where(rule => rule.Enabled && rule.IsExecutable)
            .Select(cellRule => cellRule.CreateProcessor()).Cast<ProcessorOperationCell_Base>().ToList();
        }

        /// <summary>
        /// Merges several rule sets, skipping null entries; operators are appended set by set, so
        /// sets A (a1, a2) and B (b1) run as a1, a2, b1, and a selector ID repeated across sets
        /// keeps the last one built.
        /// </summary>
        internal DataCleanExecutor(IEnumerable<DataCleanRules> dataCleaners)
        {
            _dictColumnSelectors = new Dictionary<Guid, ProcessorSelectionColumn_Base>();
            _dictRowSelectors = new Dictionary<Guid, ProcessorSelectionRow_Base>();
            _listColumnOperations = new List<ProcessorOperationColumn_Base>();
            _listRowOperations = new List<ProcessorOperationRow_Base>();
            _listCellOperations = new List<ProcessorOperationCell_Base>();

            foreach (var dataCleaner in dataCleaners)
            {
                if (dataCleaner == null)
                {
                    continue;
                }
                foreach (var columnSelect in dataCleaner.ColumnSelectors
                .Select(columnSelect => columnSelect.CreateProcessor())
                .Cast<ProcessorSelectionColumn_Base>())
                {
                    // Indexer assignment instead of Add, so a duplicate ID replaces the earlier
                    // selector without throwing.
                    _dictColumnSelectors[columnSelect.ID] = columnSelect;
                }
                foreach (var rowSelect in dataCleaner.RowSelectors
                .Select(rowSelect => rowSelect.CreateProcessor())
                .Cast<ProcessorSelectionRow_Base>())
                {
                    _dictRowSelectors[rowSelect.ID] = rowSelect;
                }

                _listColumnOperations.AddRange(dataCleaner.ColumnOperators
                .Where(rule => rule.Enabled && rule.IsExecutable)
                .Select(columnRule => columnRule.CreateProcessor()).Cast<ProcessorOperationColumn_Base>());
                _listRowOperations.AddRange(dataCleaner.RowOperators
                .Where(rule => rule.Enabled && rule.IsExecutable)
                .Select(rowRule => rowRule.CreateProcessor()).Cast<ProcessorOperationRow_Base>());
                _listCellOperations.AddRange(dataCleaner.CellOperators
                .Where(rule => rule.Enabled && rule.IsExecutable)
                .Select(cellRule => cellRule.CreateProcessor()).Cast<ProcessorOperationCell_Base>());
            }
        }

        /// <summary>
        /// Only operators are counted; selectors alone give true because nothing would run them.
        /// </summary>
        public bool IsEmpty()
        {
            return _listColumnOperations.Count == 0
                && _listRowOperations.Count == 0
                && _listCellOperations.Count == 0;
        }

        /// <summary>
        /// Selectors are initialised before the column, row and cell operators, and Finalize walks
        /// the same order.
        /// </summary>
        public void Initialise(IProcessorContext processorContext)
        {
            foreach (var columnSelect in _dictColumnSelectors)
            {
                columnSelect.Value.Initialise(processorContext);
            }
            foreach (var rowSelect in _dictRowSelectors)
            {
                rowSelect.Value.Initialise(processorContext);
            }
            foreach (var columnOperator in _listColumnOperations)
            {
                columnOperator.Initialise(processorContext);
            }
            foreach (var rowOperator in _listRowOperations)
            {
                rowOperator.Initialise(processorContext);
            }
            foreach (var cellOperator in _listCellOperations)
            {
                cellOperator.Initialise(processorContext);
            }
        }

        public void ExecuteColumnNameActions(IProcessorContext processorContext)
        {
            // Header renaming uses only the first ProcessorSelectionRow_Header found; with none,
            // the method returns early and leaves column selectors unreset.
            var selectionRowHeader = _dictRowSelectors.Values.FirstOrDefault(rowsel => rowsel is ProcessorSelectionRow_Header) as ProcessorSelectionRow_Header;
            if (selectionRowHeader == null)
            {
                return;
            }
            // Only cell operators tied to that header selector rename columns; every matching
            // output column is passed through each of them in turn.
            foreach (var cellOperator in _listCellOperations.Where(cellop => cellop.RowSelectorID == selectionRowHeader.ID))
            {
                foreach (DataColumn column in processorContext.Output.Columns)
                {
                    if (processorContext.IsMatchingDestColumn(cellOperator.ColumnSelectorID, column))
                    {
                        // The context is updated with the column before ProcessValue, in the same
                        // order ExecuteCellActions uses.
                        processorContext.UpdateColumn(column);
                        var oldColumnName = column.Name;
                        // The row argument is null because the value being processed is the column
                        // name, not a cell.
                        var newColumnName = cellOperator.ProcessValue(processorContext, column, null, oldColumnName);
                        column.Name = newColumnName;
                        // ChangeDetecting is checked first so the comparison is skipped when
                        // nothing listens; the ordinal comparison counts a case-only rename such
                        // as "id" to "ID" as a change.
                        if (ChangeDetecting(processorContext, cellOperator) && !string.Equals(oldColumnName, newColumnName, StringComparison.Ordinal))
                        {
                            processorContext.Monitor?.AddColumnCellChange(column, cellOperator);
                            processorContext.LogTarget?.WriteInformation($"Column '{oldColumnName}' to '{newColumnName}'", cellOperator.Name, "Column Renamed");
                        }
                    }
                }
            }
            // Column selectors may have kept state while matching header columns, so they are
            // cleared before the column phase.
            ResetColumnSelectors();
        }

        public void ExecuteColumnActions(IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            foreach (var columnOperator in _listColumnOperations)
            {
                // Resetting before each operator gives every column operator fresh selector state,
                // and the reset after the loop leaves them clear for later phases.
                ResetColumnSelectors();
                columnOperator.ProcessColumns(processorContext, sourceSchema, columnMap);
            }
            ResetColumnSelectors();
        }

        /// <summary>
        /// Each row operator processes the whole context in list order; row selector state is not
        /// reset here, and ResetRowSelectors is public for that.
        /// </summary>
        public void ExecuteRowActions(IProcessorContext processorContext)
        {
            foreach (var rowOperator in _listRowOperations)
            {
                rowOperator.ProcessRows(processorContext);
            }
        }

        public void ExecuteCellActions(IProcessorContext processorContext)
        {

            // Rows form the outer loop, so every operator finishes with a row before the next row
            // starts, and a later operator sees values that earlier operators wrote into that row.
            foreach (StageRow row in processorContext.Output.Rows)
            {
                foreach (var cellOperator in _listCellOperations)
                {
                    if (processorContext.IsMatchingRow(cellOperator.RowSelectorID, row))
                    {
                        foreach (DataColumn column in processorContext.Output.Columns)
                        {
                            if (processorContext.IsMatchingDestColumn(cellOperator.ColumnSelectorID, column))
                            {
                                processorContext.UpdateColumn(column);
                                var oldCellValue = row[column];
                                var newCellValue = cellOperator.ProcessValue(processorContext, column, row, oldCellValue);
                                row[column] = newCellValue;
                                // Ordinal string comparison: null to null is no change, but null
                                // to an empty string counts as one.
                                if (ChangeDetecting(processorContext, cellOperator) && !string.Equals(oldCellValue, newCellValue, StringComparison.Ordinal))
                                {
                                    processorContext.Monitor?.AddCellChange(column, row, cellOperator);
                                    processorContext.LogTarget?.WriteInformation($"Column '{column.Name}', row {processorContext.Index}", cellOperator.Name, "Cell Change");
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Mirrors Initialise: selectors first, then column, row and cell operators.
        /// </summary>
        public void Finalize(IProcessorContext processorContext)
        {
            foreach (var columnSelect in _dictColumnSelectors)
            {
                columnSelect.Value.Finalize(processorContext);
            }
            foreach (var rowSelect in _dictRowSelectors)
            {
                rowSelect.Value.Finalize(processorContext);
            }
            foreach (var columnOperator in _listColumnOperations)
            {
                columnOperator.Finalize(processorContext);
            }
            foreach (var rowOperator in _listRowOperations)
            {
                rowOperator.Finalize(processorContext);
            }
            foreach (var cellOperator in _listCellOperations)
            {
                cellOperator.Finalize(processorContext);
            }
        }

        /// <summary>
        /// A linear scan rather than a dictionary lookup, because the selector must also have
        /// SetGroupName set; a null ID or a selector without the flag returns null.
        /// </summary>
        public IRowSelector FindGroupRowSelector(Guid? rowSelectorID)
        {
            if (!rowSelectorID.HasValue) { return null; }

            return _dictRowSelectors.Values
            .FirstOrDefault(
            rowSel => rowSel.SetGroupName
            && rowSel.ID == rowSelectorID
            );
        }

        /// <summary>
        /// Returns null for an unknown ID instead of throwing, as the TryGetValue lookup allows.
        /// </summary>
        public IRowSelector ResolveRowSelector(Guid selectorID)
        {
            return _dictRowSelectors.TryGetValue(selectorID, out var rowSelector)
                ? (IRowSelector)rowSelector
                : null;
        }

        public IColumnSelector ResolveColumnSelector(Guid selectorID)
        {
            return _dictColumnSelectors.TryGetValue(selectorID, out var columnSelector)
                ? (IColumnSelector)columnSelector
                : null;
        }

        public void ResetRowSelectors()
        {
            foreach (var rowSelector in _dictRowSelectors.Values)
            {
                rowSelector.ResetState();
            }
        }

        /// <summary>
        /// A monitor alone turns detection on whatever LogChanges says; a log target needs
        /// LogChanges too, so with no monitor, a log target and LogChanges false, the result is
        /// false and nothing is compared or logged.
        /// </summary>
        private bool ChangeDetecting(IProcessorContext processorContext, Processor_Base processor)
        {
            if (processorContext.Monitor != null) { return true; }
            if (processorContext.LogTarget != null && processor.LogChanges) { return true; }
            return false;
        }

        /// <summary>
        /// Column selectors use Reset, while ResetRowSelectors calls ResetState on row selectors.
        /// </summary>
        private void ResetColumnSelectors()
        {
            foreach (var columnSelector in _dictColumnSelectors)
            {
                columnSelector.Value.Reset();
            }
        }
    }
}
