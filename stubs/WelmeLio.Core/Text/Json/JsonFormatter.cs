// Stand-in for the vendor framework WelmeLio.Core (not available): writing single JSON values by
// their type. Hands on to Newtonsoft.Json.
using System;
using System.Collections.Concurrent;
using System.Globalization;
using System.IO;
using Newtonsoft.Json;
using WelmeLio.Core.Text.Serialisation.Accessor;
using WelmeLio.Core.Text.Serialisation.JSON.Output;

namespace WelmeLio.Core.Text.Serialisation.Accessor
{
    /// <summary>What the formatter knows of a type.</summary>
    public class TypeMeta
    {
        internal TypeMeta(Type type)
        {
            Type = type;
        }

        public Type Type { get; }
    }

    /// <summary>One <see cref="TypeMeta"/> per type, made on first use.</summary>
    public class TypeMetaCache
    {
        private readonly ConcurrentDictionary<Type, TypeMeta> _metas = new ConcurrentDictionary<Type, TypeMeta>();

        public TypeMeta this[Type type] => _metas.GetOrAdd(type ?? typeof(object), key => new TypeMeta(key));
    }
}

namespace WelmeLio.Core.Text.Serialisation.JSON.Helper
{
    public static class FormatterHelper
    {
        /// <summary>Writes <paramref name="text"/> as a JSON string (quoted and escaped).</summary>
        public static void WriteString(TextWriter writer, string text, OutputOptions options)
            => writer.Write(JsonConvert.ToString(text));

        /// <summary>Writes <paramref name="value"/> as a JSON value: null, true/false, a number, or a quoted string (dates in ISO 8601).</summary>
        public static void Write(TextWriter writer, TypeMeta meta, object value, OutputOptions options)
        {
            switch (value)
            {
                case null: writer.Write("null"); break;
                case string text: writer.Write(JsonConvert.ToString(text)); break;
                case bool flag: writer.Write(flag ? "true" : "false"); break;
                case DateTime moment:
                    string format = options?.DateTimeMilliseconds == true ? "yyyy-MM-ddTHH:mm:ss.fff" : "yyyy-MM-ddTHH:mm:ss";
                    writer.Write(JsonConvert.ToString(moment.ToString(format, CultureInfo.InvariantCulture)));
                    break;
                case Guid guid: writer.Write(JsonConvert.ToString(options?.UseFastGuid == true ? guid.ToString("N") : guid.ToString())); break;
                case IFormattable number when IsNumber(value):
                    writer.Write(number.ToString(null, CultureInfo.InvariantCulture));
                    break;
                default: writer.Write(JsonConvert.SerializeObject(value)); break;
            }
        }

        private static bool IsNumber(object value)
            => value is byte || value is sbyte || value is short || value is ushort || value is int || value is uint
            || value is long || value is ulong || value is float || value is double || value is decimal;
    }
}
