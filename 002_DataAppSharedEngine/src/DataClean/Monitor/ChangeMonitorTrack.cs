/*
 * Records which processors changed which columns, rows and cells, mapping each element's ulong ID
 * to the list of processor Guids reported for it, in reporting order. Add methods append through
 * FindCreateList, which creates a list the first time an ID is seen; the Get methods return the
 * stored list or null. Cell entries are keyed by CellHelper.MakeCellID of the column and row IDs,
 * and HasCellChange and GetCellChangeCount combine the column, row and cell maps to judge one
 * cell. Clear empties all four maps, after which IsEmpty is true.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Helper;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataClean.Monitor
{
    public class ChangeMonitorTrack : IChangeMonitor
    {
        #region Fields
        /// <summary>
        /// Columns reported through AddColumnCellChange live here; HasCellChange and
        /// GetCellChangeCount do not consult this map, only _dictColumns, _dictRows and _dictCells.
        /// </summary>
        private readonly Dictionary<ulong, List<Guid>> _dictColumnCells;
        private readonly Dictionary<ulong, List<Guid>> _dictColumns;
        private readonly Dictionary<ulong, List<Guid>> _dictRows;
        private readonly Dictionary<ulong, List<Guid>> _dictCells;
        #endregion
        #region Properties
        #endregion

        public ChangeMonitorTrack()
        {
            _dictColumnCells = new Dictionary<ulong, List<Guid>>();
            _dictColumns = new Dictionary<ulong, List<Guid>>();
            _dictRows = new Dictionary<ulong, List<Guid>>();
            _dictCells = new Dictionary<ulong, List<Guid>>();
        }

        /// <summary>
        /// The processor ID is appended even if already present, so a processor reported twice for
        /// one column is listed twice.
        /// </summary>
        public void AddColumnCellChange(IDataColumn column, ProcessorOperationCell_Base processorCell)
        {
            var list = FindCreateList(_dictColumnCells, column.ID);
            list.Add(processorCell.ID);
        }
        public void AddColumnChange(IDataColumn column, ProcessorOperationColumn_Base processorColumn)
        {
            var list = FindCreateList(_dictColumns, column.ID);
            list.Add(processorColumn.ID);
        }
        /// <summary>
        /// Deletes go into the same column list as ordinary changes, so GetColumnChange returns
        /// both kinds in the order reported.
        /// </summary>
        public void AddColumnDelete(DataColumn column, ProcessorOperationColumn_Delete processorOperationColumn_Delete)
        {
            var list = FindCreateList(_dictColumns, column.ID);
            list.Add(processorOperationColumn_Delete.ID);
        }

        public void AddRowChange(ITextRow row, ProcessorOperationRow_Base processorRow)
        {
            var list = FindCreateList(_dictRows, row.ID);
            list.Add(processorRow.ID);
        }
        public void AddRowDelete(ITextRow row, ProcessorOperationRow_Base processorRow)
        {
            var list = FindCreateList(_dictRows, row.ID);
            list.Add(processorRow.ID);
        }

        /// <summary>
        /// Both overloads write to one cell map under the same combined key, so row and cell
        /// processors appear together in reporting order.
        /// </summary>
        public void AddCellChange(IDataColumn column, ITextRow row, ProcessorOperationRow_Base processorCell)
        {
            var list = FindCreateList(_dictCells, CellHelper.MakeCellID(column.ID, row.ID));
            list.Add(processorCell.ID);
        }
        public void AddCellChange(IDataColumn column, ITextRow row, ProcessorOperationCell_Base processorCell)
        {
            var list = FindCreateList(_dictCells, CellHelper.MakeCellID(column.ID, row.ID));
            list.Add(processorCell.ID);
        }
        /// <summary>
        /// Returns the stored list itself rather than a copy, so a caller that edits it changes the
        /// monitor's record; null means nothing was recorded for that column.
        /// </summary>
        public List<Guid>? GetColumnCellChange(IDataColumn column)
        {
            return FindList(_dictColumnCells, column.ID);
        }
        public List<Guid>? GetColumnChange(IDataColumn column)
        {
            return FindList(_dictColumns, column.ID);
        }
        /// <summary>
        /// Lookup uses only row.ID, so an entry added through an ITextRow is found when this
        /// IDataRow carries the same ID.
        /// </summary>
        public List<Guid>? GetRowChange(WelmeLio.Core.TextTable.Storage.DataStore.Interface.IDataRow row)
        {
            return FindList(_dictRows, row.ID);
        }
        public List<Guid>? GetCellChange(IDataColumn column, WelmeLio.Core.TextTable.Storage.DataStore.Interface.IDataRow row)
        {
            return FindList(_dictCells, CellHelper.MakeCellID(column.ID, row.ID));
        }
        public bool HasCellChange(IDataColumn column, WelmeLio.Core.TextTable.Storage.DataStore.Interface.IDataRow row)
        {
            return _dictColumns.ContainsKey(column.ID) ||
                   _dictRows.ContainsKey(row.ID) ||
                   _dictCells.ContainsKey(CellHelper.MakeCellID(column.ID, row.ID));
        }
        /// <summary>
        /// Sums the three list sizes with a missing list counted as 0; e.g. two column entries,
        /// none for the row and one for the cell give 3. A processor recorded at several levels is
        /// counted once at each.
        /// </summary>
        public int GetCellChangeCount(IDataColumn column, WelmeLio.Core.TextTable.Storage.DataStore.Interface.IDataRow row)
        {
            return (FindList(_dictColumns, column.ID)?.Count ?? 0) + 
                   (FindList(_dictRows, row.ID)?.Count ?? 0) + 
                   (FindList(_dictCells, CellHelper.MakeCellID(column.ID, row.ID))?.Count ?? 0);
        }
        public void Clear()
        {
            _dictColumnCells.Clear();
            _dictColumns.Clear();
            _dictRows.Clear();
            _dictCells.Clear();
        }
        public bool IsEmpty()
        {
            return _dictColumnCells.Count == 0 && 
                   _dictColumns.Count == 0 && 
                   _dictCells.Count == 0 && 
                   _dictRows.Count == 0;
        }

        #region List Helpers
        private List<Guid>? FindList(Dictionary<ulong, List<Guid>> dictCheck, ulong dataID)
        {
            List<Guid>? list = null;
            dictCheck.TryGetValue(dataID, out list);
            return list;
        }
        /// <summary>
        /// The new list is stored before it is returned, so the caller's Add lands in the
        /// dictionary and every stored list holds at least one entry.
        /// </summary>
        private List<Guid> FindCreateList(Dictionary<ulong, List<Guid>> dictCheck, ulong dataID)
        {
            if (!dictCheck.TryGetValue(dataID, out List<Guid>? list))
            {
                list = new List<Guid>();
                dictCheck.Add(dataID, list);
            }
            return list;
        }
        #endregion
    }
}
