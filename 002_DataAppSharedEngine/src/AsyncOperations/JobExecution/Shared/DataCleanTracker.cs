/*
 * Records the progress and outcome of one data clean run for observers on other threads. The
 * running task drives it through ITaskMonitor. Initialise stamps the start time and moves the
 * state to Executing. The update and increment methods change the message and counters and stamp a
 * last-change time. Complete stores the result, stamps the result's start and end times, and moves
 * the state to Complete or Error. Counters, message and result share one lock, and the status
 * lives in an ActionState whose tests back Running, IsCompleted and WaitComplete.
 */
using System;
using WelmeLio.Core.Architecture.AsyncWorker;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Error;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Shared
{
  //====================================================================================================================
  public class DataCleanTracker : ITaskMonitor
  {
    //------------------------------------------------------------------------------------------------------------------
    private readonly object _objLock = new object();

    /// <summary>
    /// Stamped by every update, so observers can tell how long the run has gone without activity.
    /// </summary>
    private DateTime? _dtLastChange;
    private DateTime? _dtStarted;
    private int _intRowCount;
    private int _intWarningCount;
    private int _intErrorCount;
    /// <summary>
    /// States are compared with greater-than, so any state past Executing counts as finished.
    /// </summary>
    private readonly ActionState _stStatus = new ActionState();
    private ResultBase _tResult;
    private string _strMessage = string.Empty;
    /// <summary>
    /// Set once at construction; used for Age and as the start time when Initialise never ran.
    /// </summary>
    private readonly DateTime _dtCreated = DateTime.Now;
    //------------------------------------------------------------------------------------------------------------------
    //------------------------------------------------------------------------------------------------------------------
    public DataCleanTracker()
    {
    }

    #region IDisposable Members

    public void Dispose()
    {
    }

    #endregion

    #region ITaskMonitor Members

    public ResultBase Result
    {
      get
      {
        lock (_objLock)
        {
          // A failed run throws DataCleanException wrapping its ResultError instead of returning
          // it; a successful run returns its result, and an unfinished or cancelled run returns
          // null.
          return _tResult is ResultError err
            ? throw new DataCleanException(err)
            : _tResult;
        }
      }
    }

    public string Name => string.Empty;

    public ActionState.Status Status => _stStatus.State;

    public int RowCount
    {
      get
      {
        lock (_objLock)
        {
          return _intRowCount;
        }
      }
    }

    public int ErrorCount
    {
      get
      {
        lock (_objLock)
        {
          return _intErrorCount;
        }
      }
    }

    public int WarningCount
    {
      get
      {
        lock (_objLock)
        {
          return _intWarningCount;
        }
      }
    }

    public string Message
    {
      get
      {
        lock (_objLock)
        {
          return _strMessage;
        }
      }
    }

    public int Age
    {
      get
      {
        lock (_objLock)
        {
          var tsAge = DateTime.Now - _dtCreated;
          // Milliseconds since this tracker was created, not since the run started.
          return (int)tsAge.TotalMilliseconds;
        }
      }
    }

    /// <summary>
    /// Null until Complete stores a result, and again after Cancel clears an unfinished run's
    /// result.
    /// </summary>
    public int? Duration => _tResult?.Duration;

    public DateTime? LastChange
    {
      get
      {
        lock (_objLock)
        {
          return _dtLastChange;
        }
      }
    }

    /// <summary>
    /// True only while Executing, so Abandoned, Complete and Error all end the task's fetch loop.
    /// </summary>
    public bool Running => _stStatus.TestState(ActionState.Status.Executing);

    #endregion

    /// <summary>
    /// Clearing the result means a cancelled task does not report a previous outcome; a task that
    /// has already finished keeps its state and result.
    /// </summary>
    public void Cancel()
    {
      lock (_objLock)
      {
        if (IsCompleted())
          return;
        _tResult = null;
        _stStatus.SetStateElevate(ActionState.Status.Abandoned);
      }
    }

    public void WaitComplete(int intTimeOut)
    {
      // Blocks until the state passes Executing or the timeout runs out, and does not say which
      // happened; callers can check IsCompleted afterwards.
      _stStatus.WaitForTest((ActionState.Status _state) => _state > ActionState.Status.Executing, intTimeOut);
    }

    public bool IsCompleted()
    {
      return _stStatus.TestState((ActionState.Status _state) => _state > ActionState.Status.Executing);
    }

    public bool IsSucessful()
    {
      // Only Complete counts as success; Error and Abandoned do not.
      return _stStatus.TestState(ActionState.Status.Complete);
    }

    #region ITaskMonitor Members

    void ITaskMonitor.Initialise()
    {
      lock (_objLock)
      {
        _dtLastChange = DateTime.Now;
        _dtStarted = _dtLastChange;
      }
      // The state changes after the lock is released, because ActionState handles its own state.
      _stStatus.SetStateElevate(ActionState.Status.Executing);
    }

    void ITaskMonitor.UpdateMessage(string strMessage)
    {
      lock (_objLock)
      {
        _strMessage = strMessage;
        _dtLastChange = DateTime.Now;
      }
    }

    void ITaskMonitor.IncRowCount()
    {
      lock (_objLock)
      {
        ++_intRowCount;
        _dtLastChange = DateTime.Now;
      }
    }

    void ITaskMonitor.IncWarningCount()
    {
      lock (_objLock)
      {
        ++_intWarningCount;
        _dtLastChange = DateTime.Now;
      }
    }

    void ITaskMonitor.IncErrorCount()
    {
      lock (_objLock)
      {
        ++_intErrorCount;
        _dtLastChange = DateTime.Now;
      }
    }

    void ITaskMonitor.Complete(ResultBase tResult)
    {
      lock (_objLock)
      {
        _tResult = tResult;
        _dtLastChange = DateTime.Now;
        // The run is timed from Initialise (or from creation when it never started) to here.
        tResult.Started = _dtStarted ?? _dtCreated;
        tResult.Complete = _dtLastChange;
        // A ResultError moves the state to Error; any other result moves it to Complete.
        _stStatus.SetStateElevate(tResult is ResultError
            ? ActionState.Status.Error
            : ActionState.Status.Complete);
      }
    }

    #endregion
  }
}
