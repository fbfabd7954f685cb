// Stand-in for the vendor framework WelmeLio.Core (not available; WPF-only parts): display lists of
// values, field and property setters built by name, and expression templates.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using System.Text;

namespace WelmeLio.Core.Text.Helper
{
    /// <summary>A value with the text shown for it in a list.</summary>
    public class ListEntry<T>
    {
        public ListEntry(string name, T value)
        {
            Name = name;
            Value = value;
        }

        public string Name { get; }

        public T Value { get; }

        public override string ToString() => Name;
    }

    /// <summary>A list of entries, filled from the given source (or, for an enum, from its values).</summary>
    public class ListEntryCollection<T> : IEnumerable<ListEntry<T>>
    {
        private readonly List<ListEntry<T>> _entries;

        public ListEntryCollection()
        {
            _entries = typeof(T).IsEnum ? Enum<T>.GetDisplayList().ToList() : new List<ListEntry<T>>();
        }

        public ListEntryCollection(Func<IEnumerable<ListEntry<T>>> source)
        {
            _entries = (source?.Invoke() ?? Enumerable.Empty<ListEntry<T>>()).ToList();
        }

        public int Count => _entries.Count;

        public ListEntry<T> this[int index] => _entries[index];

        /// <summary>The entry holding the value, or null.</summary>
        public ListEntry<T> Find(T value) => _entries.FirstOrDefault(entry => EqualityComparer<T>.Default.Equals(entry.Value, value));

        public IEnumerator<ListEntry<T>> GetEnumerator() => _entries.GetEnumerator();

        IEnumerator IEnumerable.GetEnumerator() => _entries.GetEnumerator();
    }

    public static class Enum<T>
    {
        /// <summary>An entry per value of the enum, named by its identifier with spaces between the words.</summary>
        public static IEnumerable<ListEntry<T>> GetDisplayList()
        {
            foreach (T value in Enum.GetValues(typeof(T)))
                yield return new ListEntry<T>(SplitWords(value.ToString()), value);
        }

        internal static string SplitWords(string name)
        {
            var text = new StringBuilder(name.Length + 8);
            for (int i = 0; i < name.Length; i++)
            {
                char c = name[i];
                if (c == '_')
                {
                    text.Append(' ');
                    continue;
                }
                if (i > 0 && char.IsUpper(c) && char.IsLower(name[i - 1]))
                    text.Append(' ');
                text.Append(c);
            }
            return text.ToString();
        }
    }
}

namespace WelmeLio.Core.Extensions
{
    /// <summary>Setters for a field or property named at run time.</summary>
    public static class LamdaExtensions
    {
        private const BindingFlags Members = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        /// <summary>Sets the named field (public or not, declared on the object's type or a base type).</summary>
        public static Action<T, TValue> GetFieldSetter<T, TValue>(string fieldName)
            => (target, value) => FindField(target?.GetType() ?? typeof(T), fieldName).SetValue(target, value);

        /// <summary>Sets the named property (public or not, declared on the object's type or a base type).</summary>
        public static Action<T, TValue> GetPropertySetter<T, TValue>(string propertyName)
            => (target, value) => FindProperty(target?.GetType() ?? typeof(T), propertyName).SetValue(target, value);

        private static FieldInfo FindField(Type type, string name)
        {
            for (Type look = type; look != null; look = look.BaseType)
            {
                var field = look.GetField(name, Members | BindingFlags.DeclaredOnly);
                if (field != null)
                    return field;
            }
            throw new MissingFieldException(type.FullName, name);
        }

        private static PropertyInfo FindProperty(Type type, string name)
        {
            for (Type look = type; look != null; look = look.BaseType)
            {
                var property = look.GetProperty(name, Members | BindingFlags.DeclaredOnly);
                if (property != null && property.CanWrite)
                    return property;
            }
            throw new MissingMemberException(type.FullName, name);
        }
    }

    public static class ExceptionExtensions
    {
        /// <summary>The innermost exception.</summary>
        public static Exception GetInnerException(this Exception exception)
        {
            while (exception?.InnerException != null)
                exception = exception.InnerException;
            return exception;
        }
    }
}

namespace WelmeLio.Core.Expression.Helper
{
    public static class ExpressionTemplate
    {
        /// <summary>The call template of the named expression function ("Name()"); null for no name.</summary>
        public static string GetTemplate(string functionName)
            => string.IsNullOrWhiteSpace(functionName) ? null : functionName.Trim() + "()";
    }
}
