/*
 * Declares a disposable handle that exposes an ILogTarget and can also be closed explicitly
 * through Close.
 */
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.LogManagment.Interface
{
    public interface ILogHandle : System.IDisposable
    {
        ILogTarget LogTarget { get; }

        void Close();
    }
}
