/*
 * Event arguments carrying a single data clean tracker, set at construction and read-only
 * afterward.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Events
{
    public class DataCleanTaskEventEventArgs
    {
        readonly DataCleanTracker _tracker;

        public DataCleanTaskEventEventArgs(DataCleanTracker tracker)
        {
            _tracker = tracker;
        }

        public DataCleanTracker Tracker => _tracker;
    }
}
