using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Shared
{
    /// <summary>
    /// Per-run values kept for each processor object, each under its own name; processors are keyed
    /// by object equality.
    /// </summary>
    public class ContextDataStore
    {
        readonly Dictionary<object, Dictionary<string, object>> _dictStore = new Dictionary<object, Dictionary<string, object>>();

        /// <summary>
        /// Always calls funcCreate and overwrites any value already stored under that name.
        /// </summary>
        public TValue SetValue<TProc, TValue>(TProc processor, string valueName, Func<TValue> funcCreate)
        {
            var newValue = default(TValue);

            if (!_dictStore.TryGetValue(processor, out var dictProc))
            {
                dictProc = new Dictionary<string, object>();
                _dictStore.Add(processor, dictProc);
            }

            newValue = funcCreate();
            dictProc[valueName] = newValue;

            return newValue;
        }

        public TValue SetValue<TProc, TValue>(TProc processor, string valueName, TValue value)
        {
            if (!_dictStore.TryGetValue(processor, out var dictProc))
            {
                dictProc = new Dictionary<string, object>();
                _dictStore.Add(processor, dictProc);
            }

            dictProc[valueName] = value;

            return value;
        }

        /// <summary>
        /// Returns default(TValue) when the name is missing or the stored value is of another type;
        /// a lookup also creates an empty entry for the processor.
        /// </summary>
        public TValue GetValue<TProc, TValue>(TProc processor, string valueName)
        {
            var value = default(TValue);

            if (!_dictStore.TryGetValue(processor, out var dictProc))
            {
                dictProc = new Dictionary<string, object>();
                _dictStore.Add(processor, dictProc);
            }

            if (dictProc.TryGetValue(valueName, out var valueResolved) && valueResolved is TValue)
                value = (TValue)valueResolved;

            return value;
        }

        /// <summary>
        /// Get a context value, if its not yet created use the passed function to create and insert the value
        /// </summary>
        /// <typeparam name="TProc">'this' of the executing processor</typeparam>
        /// <typeparam name="TValue">the context value type</typeparam>
        /// <param name="processor">'this' of the excuting processor, use to get a unique key</param>
        /// <param name="valueName">the contextual name of the value to be got</param>
        /// <param name="funcCreate">a function to create the context value if it doesn't exist already</param>
        /// <returns></returns>
        public TValue GetValue<TProc, TValue>(TProc processor, string valueName, Func<TValue> funcCreate)
            where TValue : class
        {
            var value = default(TValue);

            if (!_dictStore.TryGetValue(processor, out var dictProc))
            {
                dictProc = new Dictionary<string, object>();
                _dictStore.Add(processor, dictProc);
            }

            object valueResolved = null;

            if (dictProc.TryGetValue(valueName, out valueResolved))
                value = valueResolved as TValue;

            // A stored null or a value of the wrong type counts as missing, so it is created again
            // and replaced.
            if (value == null)
            {
                value = funcCreate();
                dictProc[valueName] = value;
            }

            return value;
        }

        /// <summary>
        /// Clear all cached values, must be done between lines processing
        /// </summary>
        public void Clear()
        {
            _dictStore.Clear();
        }
    }
}
