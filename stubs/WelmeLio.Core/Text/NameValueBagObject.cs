// Stand-in for the vendor framework WelmeLio.Core (not available): a bag of named values passed
// between the parts of a job.
using System;
using System.Collections;
using System.Collections.Generic;

namespace WelmeLio.Core.Text.Serialisation.Collections.ValueBag
{
    public class NameValueBagObject : IEnumerable<KeyValuePair<string, object>>
    {
        private readonly Dictionary<string, object> _values = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public object this[string name]
        {
            get => _values.TryGetValue(name, out var value) ? value : null;
            set => _values[name] = value;
        }

        public bool Contains(string name) => _values.ContainsKey(name);

        public bool Remove(string name) => _values.Remove(name);

        /// <summary>The value under <paramref name="name"/>, or <paramref name="defaultValue"/> when there is none of type <typeparamref name="T"/>.</summary>
        public T GetValue<T>(string name, T defaultValue = default)
            => _values.TryGetValue(name, out var value) && value is T typed ? typed : defaultValue;

        public IEnumerator<KeyValuePair<string, object>> GetEnumerator() => _values.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _values.GetEnumerator();
    }
}
