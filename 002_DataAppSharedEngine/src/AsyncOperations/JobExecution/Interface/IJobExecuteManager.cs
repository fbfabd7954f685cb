/*
 * Declares what a job execution manager exposes: an array of DataCleanRules and a LogManager.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.LogManagment.Manager;
using DataApp.Shared.Engine.DataClean;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface
{
    public interface IJobExecuteManager
    {
        DataCleanRules[] DataCleaners { get; }

        LogManager LogManager { get; }
    }
}
