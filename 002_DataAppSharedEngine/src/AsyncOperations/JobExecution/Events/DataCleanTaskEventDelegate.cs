using System;
using WelmeLio.Core.Data.Schema;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Events
{
    /// <summary>
    /// A data clean task event Delegate.
    /// </summary>
    /// 
    /// <param name="sender">  Source of the event.</param>
    /// <param name="args">    Event information.</param>
    public delegate void DataCleanTaskEventDelegate(JobExecuteManager sender, DataCleanTaskEventEventArgs args);
}
