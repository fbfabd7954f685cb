using DataApp.Shared.Engine.DataLocation.Container.Interface;
using DataApp.Shared.Engine.DataLocation.Monitor.Interface;
using System;
using System.ComponentModel;

namespace DataApp.Shared.Engine.DataLocation.Location.Interface
{
    /// <summary>ILocation.</summary>
    public interface ILocation : INotifyPropertyChanged, IDisposable
    {
        /// <summary>Gets the identifier.</summary>
        /// <value>The identifier.</value>
        Guid ID { get; }

        /// <summary>Gets the full pathname of the root file.</summary>
        /// <value>The full pathname of the root file.</value>
        string RootPath { get; }

        /// <summary>The friendly name for the location.</summary>
        /// <value>The name of the location.</value>
        string? Name { get; }

        /// <summary>Gets the information describing the storage.</summary>
        /// <value>Information describing the storage medium.</value>
        IDeviceStorage Storage { get; }

        /// <summary>Gets the information describing the monitor.</summary>
        /// <value>Information describing the monitor.</value>
        IDeviceMonitor? Monitor { get; }

        /// <summary>Query if this object is valid.</summary>
        /// <returns>True if valid, false if not.</returns>
        bool IsValid();
    }
}
