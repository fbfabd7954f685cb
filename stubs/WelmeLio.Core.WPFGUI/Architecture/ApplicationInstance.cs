// Stand-in for the vendor framework WelmeLio.Core.Architecture (not available): the application
// instance with its service locator and message mediator, which the host program fills.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Architecture.EntityRelationship
{
    /// <summary>Services the host registers and the code looks up by interface.</summary>
    public class ServiceLocator
    {
        private readonly Dictionary<Type, object> _services = new Dictionary<Type, object>();

        public void Register<TService>(TService service) where TService : class
        {
            _services[typeof(TService)] = service;
        }

        /// <summary>The service registered under <typeparamref name="TService"/>, or null.</summary>
        public TService Locate<TService>() where TService : class
        {
            return _services.TryGetValue(typeof(TService), out object service) ? service as TService : null;
        }
    }

    /// <summary>Hands a message to the one handler the host registered for its type.</summary>
    public class Mediator
    {
        private readonly Dictionary<Type, Action<object, object>> _handlers = new Dictionary<Type, Action<object, object>>();

        public void Register<TMessage>(Action<object, TMessage> handler)
        {
            _handlers[typeof(TMessage)] = (sender, message) => handler(sender, (TMessage)message);
        }

        /// <summary>True when a handler took the message (it may have filled in the message's answer).</summary>
        public bool SendOne(object sender, object message)
        {
            if (message == null)
                return false;
            for (Type type = message.GetType(); type != null; type = type.BaseType)
            {
                if (_handlers.TryGetValue(type, out Action<object, object> handler))
                {
                    handler(sender, message);
                    return true;
                }
            }
            return false;
        }
    }

    public class ApplicationInstance
    {
        public static ApplicationInstance Current { get; set; } = new ApplicationInstance();

        public ServiceLocator Services { get; } = new ServiceLocator();

        public Mediator Mediator { get; } = new Mediator();
    }
}
