/*
 * Declares an assembly-internal log instance with paired ScopeEnter and ScopeExit calls and the
 * ILogTarget it exposes.
 */
using WelmeLio.Core.Architecture.Logging.Interface;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.LogManagment.Interface
{
    internal interface ILogInstance_Int
    {
        void ScopeEnter();

        void ScopeExit();

        ILogTarget LogTarget { get; }
    }
}
