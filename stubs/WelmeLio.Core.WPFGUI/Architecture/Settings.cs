// Stand-in for the vendor framework WelmeLio.Core.Architecture (not available): a settings node;
// values are kept by '/'-separated path in a store shared by the node and the nodes made from it.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;

namespace WelmeLio.Core.Architecture.Settings
{
    public class Setting
    {
        private readonly Dictionary<string, object> _store;
        private readonly string _path;

        public Setting() : this(new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase), string.Empty) { }

        private Setting(Dictionary<string, object> store, string path)
        {
            _store = store;
            _path = path;
        }

        /// <summary>The node under this one at the given relative path.</summary>
        public Setting AddPath(string path) => new Setting(_store, Combine(path));

        public object this[string name]
        {
            get => _store.TryGetValue(Combine(name), out object value) ? value : null;
            set => _store[Combine(name)] = value;
        }

        /// <summary>The stored value converted to <typeparamref name="T"/>, or the fallback when absent or not convertible.</summary>
        public T GetValue<T>(string name, T fallback)
        {
            if (!_store.TryGetValue(Combine(name), out object value) || value == null)
                return fallback;
            if (value is T typed)
                return typed;
            try
            {
                if (typeof(T).IsEnum)
                    return (T)Enum.Parse(typeof(T), value.ToString(), true);
                var converter = TypeDescriptor.GetConverter(typeof(T));
                if (converter.CanConvertFrom(value.GetType()))
                    return (T)converter.ConvertFrom(null, CultureInfo.InvariantCulture, value);
                return (T)Convert.ChangeType(value, typeof(T), CultureInfo.InvariantCulture);
            }
            catch (Exception)
            {
                return fallback;
            }
        }

        private string Combine(string name) => string.IsNullOrEmpty(_path) ? name : _path + "/" + name;
    }
}
