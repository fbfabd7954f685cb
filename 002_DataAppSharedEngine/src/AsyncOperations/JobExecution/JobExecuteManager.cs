/*
 * Runs data clean tasks on a background thread queue backed by an executor pool, and holds the
 * current rule sets and a log manager behind the IJobExecuteManager interface. StartProcessing
 * stores the rule sets under SyncObject before it starts the thread. StopProcessing clears the
 * waiting tasks, abandons the running ones, releases the rule sets and stops the thread.
 * QueueCleanTask wraps a source and target descriptor in a task, pushes it on the queue and
 * returns the task's tracker. In lite mode it refuses new work once the queue reaches a size
 * limit.
 */
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.LogManagment.Manager;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Tasks;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Threading;
using WelmeLio.Core.Architecture.Threading.Executor;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution
{
    public class JobExecuteManager : ThreadQueue<IDataCleanTask, ExecutorPool<IDataCleanTask>>, IJobExecuteManager
    {
        /// <summary>
        /// Set by StartProcessing and cleared by StopProcessing, and null outside that span; every
        /// read and write in this class locks SyncObject.
        /// </summary>
        private DataCleanRules[] _dataCleaners = null;
        private readonly LogManager _logManager = new LogManager();
        /// <summary>
        /// The initializer is always overwritten by the constructor.
        /// </summary>
        private readonly bool _liteMode = true;

        //*********************************************************************
        //
        // Constructor JobExecuteManager
        //
        //*********************************************************************
        public JobExecuteManager(bool liteMode)
        {
            _liteMode = liteMode;
        }


        LogManager IJobExecuteManager.LogManager
        {
            get
            {
                return _logManager;
            }
        }

        DataCleanRules[] IJobExecuteManager.DataCleaners
        {
            get
            {
                lock (SyncObject)
                {
                    return _dataCleaners;
                }
            }
        }

        public bool LiteMode
        {
            get
            {
                return _liteMode;
            }
        }

        public void StartProcessing(DataCleanRules[] dataCleaners)
        {
            lock (SyncObject)
            {
                _dataCleaners = dataCleaners;
            }

            Thread_Start();
        }

        /// <summary>
        /// True while any task waits in the queue or any task is still in process; the always-true
        /// predicate matches every running task.
        /// </summary>
        public bool IsActive()
        {
            if (TasksQueued > 0)
            {
                return true;
            }

            if (IsTaskInProcess(t => true))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Waiting tasks are dropped first, then every running task is abandoned, then the rule
        /// sets are released and the thread is stopped.
        /// </summary>
        public void StopProcessing()
        {
            Task_List.Clear();

            Executor.AbandonTask(task => true);

            lock (SyncObject)
            {
                _dataCleaners = null;
            }

            Thread_Stop();
        }

        public DataCleanTracker QueueCleanTask(ISourceDescriptor sourceDescriptor, ITargetDescriptor targetDescriptor)
        {
            // In lite mode the request is refused once TasksQueued reaches
            // SystemConstants.MAX_LIST_TASKS, so callers must handle a null tracker. Outside lite
            // mode this method sets no limit.
            if (_liteMode && TasksQueued >= SystemConstants.MAX_LIST_TASKS)
            {
                return null;
            }

            IDataCleanTask cleanTask = new DataCleanTask(sourceDescriptor, targetDescriptor);

            Task_List.Push(cleanTask, false);

            // The tracker is read through IDataCleanTrack, so the cast only works while
            // DataCleanTask implements that interface.
            return ((IDataCleanTrack)cleanTask).Tracker;
        }
        
        protected override int OnIdle()
        {
            return 500;
        }
    }
}
