/*
 * Runs one data clean job. It reads rows from a source built from the source descriptor and passes
 * each row through a DataBroker toward the target descriptor, with optional data cleaners and a
 * shared log. Execute opens the log and initialises the tracker, then creates the source and
 * initialises the broker with its schema. It processes rows while the source has them and the
 * tracker is running, then finalises the broker and completes the tracker with a success result or
 * a ResultError. The source and log handle are released in every outcome, and Abandon only cancels
 * the tracker.
 */
using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Process;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.Exchange.Broker;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Threading;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Tasks
{
  internal class DataCleanTask : IDataCleanTask, ITask, IDataCleanTrack
  {

    private readonly ISourceDescriptor _sourceDescriptor;
    private readonly ITargetDescriptor _targetDescriptor;
    private readonly DataCleanTracker _tracker;
    /// <summary>
    /// Kept in a field rather than a local so CloseSource can take and clear it in one atomic step.
    /// </summary>
    private ISource _source;

    internal DataCleanTask(ISourceDescriptor sourceDescriptor, ITargetDescriptor targetDescriptor)
    {
      _sourceDescriptor = sourceDescriptor;
      _targetDescriptor = targetDescriptor;
      _tracker = new DataCleanTracker();
    }

    void ITask.Execute(ITaskManager tmManager, ITaskExecutor teExecutor)
    {
      // When the manager is not an IJobExecuteManager, the job runs with no shared log and no data
      // cleaners, and DataBroker receives null.
      var tmExecuteManage = tmManager as IJobExecuteManager;
      // The success result is made up front and is replaced by a ResultError if anything throws.
      ResultBase tResult = new ResultDataClean();

      ITaskMonitor taskMonitor = _tracker;
      LogManagment.Interface.ILogHandle logContext = null;
      try
      {
        logContext = OpenLog(tmExecuteManage?.LogManager, _targetDescriptor);
        taskMonitor.Initialise();
        _source = _sourceDescriptor.CreateSource(logContext?.LogTarget);
        // A null source skips processing, and the tracker still completes as a success with no
        // rows.
        if (_source != null)
        {
          var dataClean = (tmExecuteManage?.DataCleaners)?.CreateExecutor();
          var broker = new DataBroker(dataClean);
          try
          {
            var packet = new SourceData();
            broker.Initialise(_source.OpenSchema(), _targetDescriptor, _source.ValueBag, logContext?.LogTarget);
            // Running is checked after each fetch, so a row fetched just after cancellation is not
            // processed.
            while (_source.FetchRow(packet) && _tracker.Running)
            {
              broker.ProcessRow(taskMonitor, packet);
            }

            // Finalise is told whether the run is still going, so a cancelled run finalises with
            // false.
            broker.Finalise(taskMonitor, _tracker.Running);
          }
          catch
          {
            // On a failure inside the loop the broker is finalised with false, and the exception
            // goes on to the outer handler.
            broker.Finalise(taskMonitor, false);
            throw;
          }
        }

        // Also reached after a cancel, when the tracker records this success result.
        taskMonitor.Complete(tResult);
      }
      catch (Exception ex)
      {
        var tFailResult = new ResultError(ex);
        // The message is set to the exception text before Complete, so observers see it together
        // with the Error state.
        taskMonitor.UpdateMessage(ex.Message);
        taskMonitor.Complete(tFailResult);

        // The error goes to the job's log when one is open, otherwise to the application log.
        if (logContext != null)
          logContext.LogTarget.WriteError("Error Processing " + _sourceDescriptor?.Name + " to " + _targetDescriptor?.Name, GetType().Name, ex);
        else
          AppLog.Output.WriteError("Error Processing " + _sourceDescriptor?.Name + " to " + _targetDescriptor?.Name, GetType().Name, ex);
      }
      finally
      {
        CloseSource();
        // The log handle is closed after the source, and the last handle on a log name disposes
        // that log's target.
        logContext?.Close();
      }
    }

    public bool IsExecuting()
    {
      return _tracker.Running;
    }

    /// <summary>
    /// Cancel moves the tracker to Abandoned, which ends the fetch loop. The source is left to the
    /// finally block in Execute, so it is not closed under a running fetch.
    /// </summary>
    void ITask.Abandon()
    {
      _tracker.Cancel();
    }

    //-----------------------------------------------------------------------------------------------------------------
    private static LogManagment.Interface.ILogHandle OpenLog(LogManagment.Manager.LogManager logManager, ITargetDescriptor targetDescriptor)
    {
      // Any missing manager, descriptor or logger means no log; the job still runs, and its errors
      // go to the application log.
      if (logManager == null)
        return null;

      if (targetDescriptor == null)
        return null;

      var logger = targetDescriptor.Logger;
      if (logger == null)
        return null;

      // LogManager shares one instance per logger location, so CreateLogger runs only when no job
      // already holds that location open.
      return logManager.OpenLog(logger.Location, () => logger.CreateLogger());
    }

    //-----------------------------------------------------------------------------------------------------------------

    private void CloseSource()
    {
      // Reached from the finally block in Execute: the source is taken and cleared in one step,
      // so it is closed once.
      System.Threading.Interlocked.Exchange(ref _source, null)?.Close();
    }

    //-----------------------------------------------------------------------------------------------------------------

    DataCleanTracker IDataCleanTrack.Tracker => _tracker;
  }
}
