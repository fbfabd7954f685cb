/*
 * Tallies how many changes of each kind the cleaning processors report, keeping one integer per
 * category and ignoring the column, row and processor passed to each Add call. Deletes are counted
 * together with changes of the same kind, and both AddCellChange overloads feed one counter. Clear
 * returns every counter to zero, and IsEmpty is true only while all four are zero.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataClean.Monitor
{
    public class ChangeMonitorCount : IChangeMonitor
    {
        #region Fields
        /// <summary>
        /// Each counter rises by one per matching Add call and goes back to zero only through
        /// Clear; nothing here decrements it.
        /// </summary>
        private int _dictColumnCellsChanged = 0;
        private int _dictColumnsChanged = 0;
        private int _dictRowsChanged = 0;
        private int _dictCellsChanged = 0;
        #endregion
        #region Properties
        public int ColumnCellChange
        {
            get { return _dictColumnCellsChanged; }
        }
        public int ColumnChange
        {
            get { return _dictColumnsChanged; }
        }
        public int RowChange
        {
            get { return _dictRowsChanged; }
        }
        public int CellChange
        {
            get { return _dictCellsChanged; }
        }
        #endregion

        /// <summary>
        /// Leaves the same all-zero state that Clear produces, so IsEmpty is true until the first
        /// Add call.
        /// </summary>
        public ChangeMonitorCount()
        {
            _dictColumnCellsChanged = 0;
            _dictColumnsChanged = 0;
            _dictRowsChanged = 0;
            _dictCellsChanged = 0;
        }

        public void AddColumnCellChange(IDataColumn column, ProcessorOperationCell_Base processorCell)
        {
            _dictColumnCellsChanged++;
        }
        public void AddColumnChange(IDataColumn column, ProcessorOperationColumn_Base processorColumn)
        {
            _dictColumnsChanged++;
        }
        /// <summary>
        /// A delete raises the same counter as AddColumnChange, so one change and one delete read
        /// back as ColumnChange 2.
        /// </summary>
        public void AddColumnDelete(DataColumn column, ProcessorOperationColumn_Delete processorOperationColumn_Delete)
        {
            _dictColumnsChanged++;
        }
       
        public void AddRowChange(ITextRow row, ProcessorOperationRow_Base processorRow)
        {
            _dictRowsChanged++;
        }
        /// <summary>
        /// Row deletes share the row counter with AddRowChange in the same way, so the two cannot
        /// be told apart afterwards.
        /// </summary>
        public void AddRowDelete(ITextRow row, ProcessorOperationRow_Base processorRow)
        {
            _dictRowsChanged++;
        }

        public void AddCellChange(IDataColumn column, ITextRow row, ProcessorOperationRow_Base processorCell)
        {
            _dictCellsChanged++;
        }
        public void AddCellChange(IDataColumn column, ITextRow row, ProcessorOperationCell_Base processorCell)
        {
            _dictCellsChanged++;
        }

        public void Clear()
        {
            _dictColumnCellsChanged = 0;
            _dictColumnsChanged = 0;
            _dictRowsChanged = 0;
            _dictCellsChanged = 0;
        }
        /// <summary>
        /// ColumnCellChange is checked too, so any single Add call, of whatever kind, makes this
        /// false.
        /// </summary>
        public bool IsEmpty()
        {
            return _dictColumnCellsChanged == 0 &&
                   _dictColumnsChanged == 0 && 
                   _dictCellsChanged == 0 && 
                   _dictRowsChanged == 0;
        }
    }
}
