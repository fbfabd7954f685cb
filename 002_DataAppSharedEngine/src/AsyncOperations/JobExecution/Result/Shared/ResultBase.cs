/*
 * Base for job results. It holds the start and completion times the tracker stamps and derives the
 * elapsed time from them. It also keeps a dispose flag that derived types can check. ResultError
 * adds the exception a failed run raised.
 */
using System;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.Interface;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.Result.Shared
{
  //====================================================================================================================

  public abstract class ResultBase : IResultBase
  {
    private bool _bDisposed;
    private DateTime? _dtStarted;
    private DateTime? _dtComplete;
    
    //------------------------------------------------------------------------------------------------------------------

    protected ResultBase()
    {
    }

    /// <summary>
    /// Only sets the flag; repeated calls do nothing, and derived types can override this to
    /// release their own resources.
    /// </summary>
    protected virtual void DisposeObject(bool bDirectCall)
    {
      if (_bDisposed == true)
        return;

      _bDisposed = true;
    }

    protected bool Disposed => _bDisposed;

    /// <summary>
    /// Throws ObjectDisposedException naming the concrete type once DisposeObject has run.
    /// </summary>
    protected void _CheckDisposed()
    {
      if (_bDisposed)
        throw new ObjectDisposedException(GetType().FullName);
    }

    /// <summary>
    /// The finalizer passes false, marking a call not made directly.
    /// </summary>
    ~ResultBase()
    {
      DisposeObject(false);
    }

    public DateTime? Started
    {
      get => _dtStarted;
      protected internal set => _dtStarted = value;
    }

    public DateTime? Complete
    {
      get => _dtComplete;
      protected internal set => _dtComplete = value;
    }

    /// <summary>
    /// Zero unless both times are set; started at 10:00:00 and completed at 10:00:02.5 gives 2.5
    /// seconds.
    /// </summary>
    public TimeSpan ProcessTime
    {
      get
      {
        return _dtStarted != null && _dtComplete != null
            ? (_dtComplete ?? DateTime.MinValue) - (_dtStarted ?? DateTime.MinValue)
            : TimeSpan.Zero;
      }
    }

    /// <summary>
    /// Null unless both times are set; otherwise whole milliseconds truncated to int, so 2.5
    /// seconds gives 2500.
    /// </summary>
    protected internal int? Duration
    {
      get
      {
        if ((_dtStarted == null) || (_dtComplete == null))
          return null;

        TimeSpan tsDuration = (_dtComplete ?? DateTime.MinValue) - (_dtStarted ?? DateTime.MinValue);
        return (int)tsDuration.TotalMilliseconds;
      }
    }
  }


  //====================================================================================================================

  public class ResultError : ResultBase
  {
    /// <summary>
    /// The exception that ended the run, as handed in by the caller.
    /// </summary>
    private readonly Exception _expError;

    public ResultError(Exception expError)
    {
      _expError = expError;
    }

    public Exception Error => _expError;
  }
}
