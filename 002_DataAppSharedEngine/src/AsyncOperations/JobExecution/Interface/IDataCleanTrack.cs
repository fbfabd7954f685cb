/*
 * Declares one read-only Tracker property that exposes a DataCleanTracker.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface
{
    public interface IDataCleanTrack
    {
        DataCleanTracker Tracker { get; }
    }
}
