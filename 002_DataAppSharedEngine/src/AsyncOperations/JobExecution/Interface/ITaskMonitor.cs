/*
 * Declares a task monitor with a read-only row count and running flag, an Initialise call, message
 * updates, completion with a ResultBase, and separate increments for rows, warnings and errors.
 */
using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface
{
    public interface ITaskMonitor
    {
        Int32 RowCount { get; }

        Boolean Running { get; }

        void Initialise();

        void UpdateMessage(String strMessage);

        void Complete(ResultBase tResult);

        void IncRowCount();

        void IncWarningCount();

        void IncErrorCount();
    }
}
