// Stand-in for the vendor framework WelmeLio.Core (not available): background actions, the
// monitor they report through, and a runner that starts them on a worker thread.
using System;
using System.Threading;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;

namespace WelmeLio.Core.Architecture.Interface
{
    /// <summary>Work run in the background with a monitor for its parameter, result and progress.</summary>
    public interface IAsynAction<TParams, TResult>
    {
        void Initialise(Monitor<TParams, TResult> monitor);
        void Execute(Monitor<TParams, TResult> monitor);
        void Abandon();
    }

    /// <summary>A started action, seen by the code that started it.</summary>
    public interface ITracker
    {
        bool IsCancelled { get; }
        Exception Error { get; }
        void Cancel();
        bool Wait(int millisecondsTimeout);
    }

    public interface ITracker<TResult> : ITracker
    {
        TResult Result { get; }
    }
}

namespace WelmeLio.Core.Architecture.AsyncWorker
{
    public class Monitor<TParams, TResult> : ITracker<TResult>
    {
        private readonly ManualResetEvent _done = new ManualResetEvent(false);
        private volatile bool _cancelled;

        public Monitor(TParams parameter)
        {
            Parameter = parameter;
        }

        public TParams Parameter { get; }

        public TResult Result { get; set; }

        /// <summary>False once the action is cancelled; long loops check it to stop early.</summary>
        public bool Running => !_cancelled;

        public string Message { get; private set; }

        public int Progress { get; private set; }

        public bool IsCancelled => _cancelled;

        public Exception Error { get; internal set; }

        public void Initialise(int progressMaximum)
        {
            Progress = 0;
        }

        public void SetMessageTemplate(string message) => Message = message;

        public void UpdateProgress(int progress) => Progress = progress;

        public void Cancel() => _cancelled = true;

        public bool Wait(int millisecondsTimeout) => _done.WaitOne(millisecondsTimeout);

        internal void SetComplete() => _done.Set();
    }

    /// <summary>Runs an action on a worker thread and calls back with its monitor when it ends.</summary>
    public static class ActionRunner
    {
        public static ITracker<TResult> Start<TAction, TParams, TResult>(TParams parameter, Action<ITracker<TResult>> callback)
            where TAction : IAsynAction<TParams, TResult>, new()
        {
            var action = new TAction();
            var monitor = new Monitor<TParams, TResult>(parameter);
            var thread = new Thread(() => Run(action, monitor, callback)) { IsBackground = true, Name = typeof(TAction).Name };
            thread.Start();
            return monitor;
        }

        private static void Run<TParams, TResult>(IAsynAction<TParams, TResult> action, Monitor<TParams, TResult> monitor, Action<ITracker<TResult>> callback)
        {
            try
            {
                action.Initialise(monitor);
                action.Execute(monitor);
                if (monitor.IsCancelled)
                    action.Abandon();
            }
            catch (Exception error)
            {
                monitor.Error = error;
            }
            finally
            {
                monitor.SetComplete();
                callback?.Invoke(monitor);
            }
        }
    }
}
