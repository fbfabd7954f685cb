// Stand-in for the vendor framework WelmeLio.Core.MVVM (not available): maps a key type to a
// view-model type that is built with given constructor arguments, or to a value.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.MVVM.Mapper
{
    public class TypeToConstructorMapper
    {
        private readonly Dictionary<Type, Type> _map = new Dictionary<Type, Type>();

        public void Register<TKey, TViewModel>()
        {
            _map[typeof(TKey)] = typeof(TViewModel);
        }

        /// <summary>
        /// Builds the view model registered for the key's own type (or, failing that, for a base
        /// type of it). Returns default when nothing is registered.
        /// </summary>
        public TViewModel Create<TKey, TViewModel>(TKey key, object[] args = null)
        {
            Type type = key?.GetType() ?? typeof(TKey);
            for (Type look = type; look != null; look = look.BaseType)
            {
                if (_map.TryGetValue(look, out Type vmType))
                {
                    object created = Activator.CreateInstance(vmType, args ?? Array.Empty<object>());
                    return created is TViewModel result ? result : default(TViewModel);
                }
            }
            return default(TViewModel);
        }
    }

    public class TypeToValueMapper<TValue>
    {
        private readonly Dictionary<Type, TValue> _map = new Dictionary<Type, TValue>();

        public void Add<TKey>(TValue value)
        {
            _map[typeof(TKey)] = value;
        }

        /// <summary>The value for the object's type or its nearest registered base type; the fallback when none.</summary>
        public TValue Resolve(object key, TValue fallback = default(TValue))
        {
            Type type = key as Type ?? key?.GetType();
            for (Type look = type; look != null; look = look.BaseType)
                if (_map.TryGetValue(look, out TValue value))
                    return value;
            return fallback;
        }
    }
}
