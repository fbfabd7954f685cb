// Stand-in for the vendor framework WelmeLio.Core (not available): the application zone and the
// services the host registers in it.
using System;
using System.Collections.Concurrent;

namespace WelmeLio.Core.Architecture.ZoneManager
{
    public class ZoneApplication
    {
        /// <summary>The running application's zone.</summary>
        public static ZoneApplication Current { get; } = new ZoneApplication();

        public ZoneServices Services { get; } = new ZoneServices();
    }

    /// <summary>Services of a zone, found by the interface they were registered under.</summary>
    public class ZoneServices
    {
        private readonly ConcurrentDictionary<Type, object> _services = new ConcurrentDictionary<Type, object>();

        /// <summary>Registers (or replaces) the service for <typeparamref name="T"/>; the host does this at start-up.</summary>
        public void Register<T>(T service) where T : class => _services[typeof(T)] = service;

        /// <summary>The service registered for <typeparamref name="T"/>, or null when there is none.</summary>
        public T TryLocate<T>() where T : class
            => _services.TryGetValue(typeof(T), out var service) ? (T)service : null;
    }
}
