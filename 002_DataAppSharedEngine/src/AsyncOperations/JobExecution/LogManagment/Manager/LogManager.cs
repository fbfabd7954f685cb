/*
 * Shares one log target per log name among concurrent users by counting open handles. OpenLog
 * looks up or registers a LogInstance under the manager lock and calls the creation callback only
 * when the name is not yet registered. It then enters a scope by creating a LogHandle. Each
 * handle's Close exits its scope once. When the count drops to zero, the instance removes itself
 * from the manager and disposes its target if the target is disposable. A handle that entered an
 * instance already removed is released and the open is repeated.
 */
using System;
using System.Collections.Generic;
using WelmeLio.Core.Architecture.Logging.Interface;
using DataApp.Shared.Engine.AsyncOperations.JobExecution.LogManagment.Interface;

namespace DataApp.Shared.Engine.AsyncOperations.JobExecution.LogManagment.Manager
{
  public class LogHandle : ILogHandle, IDisposable
  {
    /// <summary>
    /// Set to null on Close, so later Close or Dispose calls do not exit the scope a second time.
    /// </summary>
    private ILogInstance_Int _scopeControl;

    internal LogHandle(ILogInstance_Int scopeControl)
    {
      _scopeControl = scopeControl;
      // The constructor enters the scope at once, so each handle counts toward the depth until it
      // is closed.
      _scopeControl.ScopeEnter();
    }

    public void Dispose()
    {
      Close();
    }

    public ILogTarget LogTarget => _scopeControl.LogTarget;

    public void Close()
    {
      if (_scopeControl == null)
        return;

      _scopeControl.ScopeExit();
      _scopeControl = null;
    }
  }

  internal class LogInstance : ILogInstance_Int
  {
    private LogManager _logManager;
    private readonly string _logName;
    private ILogTarget _logTarget;
    /// <summary>
    /// Number of open handles; teardown happens when an exit brings it to zero, so with two handles
    /// open the first close leaves 1 and the second removes and disposes.
    /// </summary>
    private int _intScopeDepth;
    private readonly object _objLock = new object();

    internal LogInstance(LogManager logManager, string logName, ILogTarget logTarget)
    {
      _logManager = logManager;
      _logName = logName;
      _logTarget = logTarget;
    }

    public string LogName => _logName;

    public ILogHandle EnterUpdate()
    {
      return new LogHandle(this);
    }

    void ILogInstance_Int.ScopeEnter()
    {
      lock (_objLock)
      {
        ++_intScopeDepth;
      }
    }

    ILogTarget ILogInstance_Int.LogTarget => _logTarget;

    void ILogInstance_Int.ScopeExit()
    {
      lock (_objLock)
      {
        --_intScopeDepth;
        if (_intScopeDepth <= 0)
        {
          // RemoveLog takes the manager lock while this instance lock is held; OpenLog never
          // enters a scope while holding the manager lock, so locks are always taken in this one
          // order.
          _logManager?.RemoveLog(this);
          _logManager = null;
          if (_logTarget != null)
          {
            // The target is disposed only if it implements IDisposable.
            DisposeTarget(_logTarget);
            _logTarget = null;
          }
          // Reset to zero so the depth never stays negative after teardown.
          _intScopeDepth = 0;
        }
      }
    }

    private void DisposeTarget(ILogTarget logTarget)
    {
      if (logTarget is IDisposable tDisp)
      {
        tDisp.Dispose();
      }
    }
  }

  public class LogManager
  {
    private readonly object _objLock = new object();

    private readonly Dictionary<string, LogInstance> _dictSources = new Dictionary<string, LogInstance>();

    public LogManager()
    {
    }

    public int Count
    {
      get
      {
        lock (_objLock)
        {
          return _dictSources.Count;
        }
      }
    }

    public ILogHandle OpenLog(string logName, Func<ILogTarget> funcCreate)
    {
      // A null or empty name, or a null callback, returns null instead of a handle, so callers
      // must allow for no log.
      if (string.IsNullOrEmpty(logName))
        return null;
      if (funcCreate == null)
        return null;

      LogInstance logInstance;
      while (true)
      {
        lock (_objLock)
        {
          if (_dictSources.TryGetValue(logName, out logInstance) == false)
          {
            // The callback runs under the manager lock, so concurrent opens of one name create a
            // single target, but a slow callback delays every other open.
            var logTarget = funcCreate();
            logInstance = new LogInstance(this, logName, logTarget);
            _dictSources.Add(logName, logInstance);
          }
        }
        // Entering the scope happens outside the lock, so a handle closing at the same moment could
        // dispose the instance before this enter takes effect; in that case the instance is no longer
        // registered, and the handle is released and the open is repeated.
        var logHandle = logInstance.EnterUpdate();
        lock (_objLock)
        {
          // The check is by reference, so the open is also repeated when a different instance has
          // since been registered under the same name.
          if (_dictSources.TryGetValue(logName, out var current) && ReferenceEquals(current, logInstance))
            return logHandle;
        }
        (logHandle as IDisposable)?.Dispose();
      }
    }

    internal void RemoveLog(LogInstance logInstance)
    {
      lock (_objLock)
      {
        // Removes by name whatever is registered under the instance's name.
        _dictSources.Remove(logInstance.LogName);
      }
    }
  }
}
