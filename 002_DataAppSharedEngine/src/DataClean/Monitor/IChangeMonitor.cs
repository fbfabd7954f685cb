/*
 * Declares calls for recording changes, each paired with the processor object passed in. The calls
 * are split by what changed: a single cell, the cells of a whole column, a column, a deleted
 * column, a row or a deleted row. Clear and IsEmpty let a caller reset the record and test whether
 * anything is in it.
 */
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.DataClean.Monitor
{
    public interface IChangeMonitor
    {
        void AddCellChange(
            IDataColumn column,
            ITextRow row, 
            ProcessorOperationCell_Base processorCell);

        /// <summary>
        /// This overload takes a row processor, still under the name processorCell, so a cell
        /// change can come with either a cell processor or a row processor.
        /// </summary>
        void AddCellChange(
            IDataColumn column,
            ITextRow row,
            ProcessorOperationRow_Base processorCell);

        void AddColumnCellChange(
            IDataColumn column,
            ProcessorOperationCell_Base processorCell);

        void AddColumnChange(
            IDataColumn column,
            ProcessorOperationColumn_Base processorColumn);

        /// <summary>
        /// Unlike the other calls, this one takes the concrete DataColumn and the specific delete
        /// processor type rather than an interface or a base type.
        /// </summary>
        void AddColumnDelete(
            DataColumn column,
            ProcessorOperationColumn_Delete processorOperationColumn_Delete);

        void AddRowChange(
            ITextRow row,
            ProcessorOperationRow_Base processorRow);

        void AddRowDelete(
            ITextRow row,
            ProcessorOperationRow_Base processorRow);

        void Clear();

        Boolean IsEmpty();
    }
}
