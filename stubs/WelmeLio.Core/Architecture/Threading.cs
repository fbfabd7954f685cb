// Stand-in for the vendor framework WelmeLio.Core (not available): a queue of tasks that a
// dispatcher thread hands to a pool of worker threads, and the state of a running action.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WelmeLio.Core.Architecture.Threading.Executor;

namespace WelmeLio.Core.Architecture.Threading
{
    /// <summary>Work run by a task queue.</summary>
    public interface ITask
    {
        void Execute(ITaskManager taskManager, ITaskExecutor taskExecutor);

        /// <summary>Asks a running task to stop.</summary>
        void Abandon();
    }

    /// <summary>The queue that owns the tasks (passed to <see cref="ITask.Execute"/>).</summary>
    public interface ITaskManager
    {
    }

    /// <summary>The pool a task runs in.</summary>
    public interface ITaskExecutor
    {
    }

    /// <summary>Tasks waiting to run, in order.</summary>
    public class TaskList<TTask>
    {
        private readonly LinkedList<TTask> _tasks = new LinkedList<TTask>();
        private readonly object _lock = new object();

        internal event Action Pushed;

        public int Count { get { lock (_lock) return _tasks.Count; } }

        /// <summary>Adds a task at the end, or at the front when <paramref name="first"/>.</summary>
        public void Push(TTask task, bool first)
        {
            lock (_lock)
            {
                if (first)
                    _tasks.AddFirst(task);
                else
                    _tasks.AddLast(task);
            }
            Pushed?.Invoke();
        }

        public bool TryPop(out TTask task)
        {
            lock (_lock)
            {
                if (_tasks.Count == 0)
                {
                    task = default(TTask);
                    return false;
                }
                task = _tasks.First.Value;
                _tasks.RemoveFirst();
                return true;
            }
        }

        public void Clear()
        {
            lock (_lock)
                _tasks.Clear();
        }
    }

    /// <summary>
    /// Runs queued tasks: a dispatcher thread takes each task from <see cref="Task_List"/> and
    /// hands it to the executor pool while the pool has room; with nothing to do it waits
    /// <see cref="OnIdle"/> milliseconds or until a task is pushed.
    /// </summary>
    public class ThreadQueue<TTask, TExecutor> : ITaskManager
        where TTask : class, ITask
        where TExecutor : ExecutorPool<TTask>, new()
    {
        private readonly AutoResetEvent _wake = new AutoResetEvent(false);
        private Thread _thread;
        private volatile bool _stop;

        public ThreadQueue()
        {
            Task_List = new TaskList<TTask>();
            Task_List.Pushed += () => _wake.Set();
            Executor = new TExecutor();
            Executor.TaskEnded += () => _wake.Set();
        }

        public object SyncObject { get; } = new object();

        public TaskList<TTask> Task_List { get; }

        public TExecutor Executor { get; }

        public int TasksQueued => Task_List.Count;

        public bool IsTaskInProcess(Func<TTask, bool> match) => Executor.IsTaskInProcess(match);

        public void Thread_Start()
        {
            lock (SyncObject)
            {
                if (_thread != null)
                    return;
                _stop = false;
                _thread = new Thread(Run) { IsBackground = true, Name = GetType().Name };
                _thread.Start();
            }
        }

        public void Thread_Stop()
        {
            Thread thread;
            lock (SyncObject)
            {
                thread = _thread;
                _thread = null;
                _stop = true;
            }
            _wake.Set();
            thread?.Join();
        }

        /// <summary>Milliseconds to wait when there is nothing to dispatch.</summary>
        protected virtual int OnIdle() => 100;

        private void Run()
        {
            while (!_stop)
            {
                if (Executor.HasRoom && Task_List.TryPop(out var task))
                {
                    Executor.Start(task, this);
                    continue;
                }
                _wake.WaitOne(Math.Max(1, OnIdle()));
            }
        }
    }
}

namespace WelmeLio.Core.Architecture.Threading.Executor
{
    using WelmeLio.Core.Architecture.Threading;

    /// <summary>Runs tasks on worker threads, a few at a time.</summary>
    public class ExecutorPool<TTask> : ITaskExecutor where TTask : class, ITask
    {
        private readonly List<TTask> _running = new List<TTask>();

        public ExecutorPool() : this(Math.Max(2, Environment.ProcessorCount)) { }

        public ExecutorPool(int maxThreads)
        {
            MaxThreads = maxThreads;
        }

        public int MaxThreads { get; }

        public event Action TaskEnded;

        public bool HasRoom { get { lock (_running) return _running.Count < MaxThreads; } }

        public bool IsTaskInProcess(Func<TTask, bool> match)
        {
            lock (_running)
                return _running.Any(match);
        }

        /// <summary>Abandons every running task that matches.</summary>
        public void AbandonTask(Func<TTask, bool> match)
        {
            List<TTask> tasks;
            lock (_running)
                tasks = _running.Where(match).ToList();
            foreach (var task in tasks)
                task.Abandon();
        }

        internal void Start(TTask task, ITaskManager manager)
        {
            lock (_running)
                _running.Add(task);
            var thread = new Thread(() =>
            {
                try
                {
                    task.Execute(manager, this);
                }
                finally
                {
                    lock (_running)
                        _running.Remove(task);
                    TaskEnded?.Invoke();
                }
            })
            { IsBackground = true, Name = typeof(TTask).Name };
            thread.Start();
        }
    }
}

namespace WelmeLio.Core.Architecture.AsyncWorker
{
    /// <summary>The state of an action, which only moves forward.</summary>
    public class ActionState
    {
        /// <summary>States in the order an action passes through them; the last ones are final.</summary>
        public enum Status
        {
            Pending,
            Executing,
            Complete,
            Error,
            Abandoned
        }

        private readonly object _lock = new object();
        private Status _state = Status.Pending;

        public Status State { get { lock (_lock) return _state; } }

        /// <summary>
        /// Moves to <paramref name="state"/> when it is later than the current one; once a final
        /// state (Complete, Error, Abandoned) is reached it stays.
        /// </summary>
        public void SetStateElevate(Status state)
        {
            lock (_lock)
            {
                if (state > _state && _state < Status.Complete)
                {
                    _state = state;
                    Monitor.PulseAll(_lock);
                }
            }
        }

        public bool TestState(Status state) => State == state;

        public bool TestState(Func<Status, bool> test) => test(State);

        /// <summary>Waits until <paramref name="test"/> holds or <paramref name="timeout"/> milliseconds pass (-1 waits for ever).</summary>
        public bool WaitForTest(Func<Status, bool> test, int timeout)
        {
            var deadline = timeout < 0 ? DateTime.MaxValue : DateTime.UtcNow.AddMilliseconds(timeout);
            lock (_lock)
            {
                while (!test(_state))
                {
                    var left = deadline == DateTime.MaxValue ? Timeout.Infinite : (int)Math.Max(0, (deadline - DateTime.UtcNow).TotalMilliseconds);
                    if (left == 0 || !Monitor.Wait(_lock, left))
                        return test(_state);
                }
                return true;
            }
        }
    }
}
