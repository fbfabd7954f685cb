using WelmeLio.Core.Architecture.Threading;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface
{
    /// <summary>
    /// A data-clean job as the job queue runs it.
    /// </summary>
    public interface IDataCleanTask : ITask
    {
    }
}
