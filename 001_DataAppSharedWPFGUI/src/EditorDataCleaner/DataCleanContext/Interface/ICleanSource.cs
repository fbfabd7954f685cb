/*
 * Contract for a data source used by a cleaning run. FetchRow takes the StageColumnCollection that
 * OpenSchema returns, so the schema must be opened before any rows are read.
 */
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Interface
{
    public interface ICleanSource : IDisposable
    {
        StageColumnCollection OpenSchema();
        /// <summary>
        /// Column additions, alignment and removal are separate calls, so callers choose the order
        /// in which they are applied.
        /// </summary>
        void ApplyColumnChanges_Add(DataColumnCollection<DataColumn> columns);
        void ApplyColumnChanges_Align(DataColumnCollection<DataColumn> columns);

        /// <summary>
        /// Fills the supplied rowData instead of returning a new row, and reports its result as a
        /// bool.
        /// </summary>
        bool FetchRow(StageColumnCollection sourceSchema, Engine.Exchange.Model.SourceData rowData);
        void ApplyRowChanges(DataColumnCollection<DataColumn> columns, DataStage dataStage);
        void ApplyColumnChanges_Remove(DataColumnCollection<DataColumn> columns);
    }
}
