/*
 * Declares an output target with a GroupName. Open, WriteRow and Close each take the task monitor.
 * Open and WriteRow also take the destination schema, WriteRow takes a StageRow, and Close takes a
 * success flag.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;

namespace DataApp.Shared.Engine.Exchange.Target.Interface
{
    public interface ITarget
    {
        string GroupName { get; }

        void Open(
            ITaskMonitor monitor, 
            DataColumnCollection<DataColumn> destSchema);

        void WriteRow(
            ITaskMonitor monitor, 
            DataColumnCollection<DataColumn> destSchema,
            StageRow dataRow);

        void Close(
            ITaskMonitor monitor,
            bool bSuccessful);
    }
}
