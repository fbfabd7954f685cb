// Stand-in for the vendor framework WelmeLio.Core (not available): a map from a type to a value,
// looked up by an object's type or the nearest base type that is mapped.
using System;
using System.Collections.Generic;

namespace WelmeLio.Core.Collections
{
    public class TypeToValueMappper<TValue>
    {
        private readonly Dictionary<Type, TValue> _map = new Dictionary<Type, TValue>();

        public void Add<TKey>(TValue value) => _map[typeof(TKey)] = value;

        /// <summary>The value for <paramref name="instance"/>'s type or its nearest mapped base type; <paramref name="defaultValue"/> when none (or for null).</summary>
        public TValue Resolve(object instance, TValue defaultValue) => instance == null ? defaultValue : Resolve(instance.GetType(), defaultValue);

        public TValue Resolve(Type type, TValue defaultValue)
        {
            for (; type != null; type = type.BaseType)
                if (_map.TryGetValue(type, out var value))
                    return value;
            return defaultValue;
        }
    }
}
