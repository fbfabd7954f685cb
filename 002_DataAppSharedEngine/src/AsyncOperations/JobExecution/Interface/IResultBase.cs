/*
 * Declares result timing: nullable start and completion times and a processing time span.
 */
using System;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface
{
    public interface IResultBase
    {
        DateTime? Started { get; }

        DateTime? Complete { get; }

        TimeSpan ProcessTime { get; }
    }
}
