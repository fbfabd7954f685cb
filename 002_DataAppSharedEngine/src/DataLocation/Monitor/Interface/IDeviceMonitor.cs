/*
 * Disposable contract that raises ChangeDetected, exposes HasChanges, and returns the changed
 * folders as strings.
 */
using System;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataLocation.Monitor.Interface
{
    public interface IDeviceMonitor : IDisposable
    {
        event EventHandler ChangeDetected;
        bool HasChanges { get; }
        List<string> GetChangedFolders();
    }
}
