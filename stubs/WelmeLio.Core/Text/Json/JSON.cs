// Stand-in for the vendor framework WelmeLio.Core (not available): the type-tagged JSON serialiser
// used for rule sets and settings. Hands on to Newtonsoft.Json. Members marked [XmlIgnore] are not
// written; objects of a type other than the declared one carry a "$type" tag with their full type
// name, so files can be migrated by renaming namespaces in the text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Serialization;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json.Serialization;
using WelmeLio.Core.Text.Serialisation.JSON.Output;

namespace WelmeLio.Core.Text.Serialisation.JSON.Output
{
    public class OutputOptions
    {
        /// <summary>Tag objects with their type where it differs from the declared one.</summary>
        public bool UseExtensions { get; set; } = true;

        /// <summary>Write Guids without dashes.</summary>
        public bool UseFastGuid { get; set; }

        /// <summary>Write date-times with milliseconds.</summary>
        public bool DateTimeMilliseconds { get; set; }

        /// <summary>Indent the output.</summary>
        public bool FormatOutput { get; set; }
    }
}

namespace WelmeLio.Core.Text.Serialisation.JSON
{
    public static class JSON
    {
        public static void EncodeTo(object value, TextWriter writer) => EncodeTo(value, writer, new OutputOptions());

        public static void EncodeTo(object value, TextWriter writer, OutputOptions options)
            => CreateSerializer(options).Serialize(writer, value);

        public static void EncodeToFormated(object value, TextWriter writer, OutputOptions options)
        {
            var serializer = CreateSerializer(options);
            serializer.Formatting = Formatting.Indented;
            serializer.Serialize(writer, value);
        }

        public static string Encode(object value)
        {
            using (var writer = new StringWriter())
            {
                EncodeTo(value, writer);
                return writer.ToString();
            }
        }

        public static T DecodeFrom<T>(TextReader reader)
        {
            using (var jsonReader = new JsonTextReader(reader) { CloseInput = false })
                return CreateSerializer(new OutputOptions()).Deserialize<T>(jsonReader);
        }

        /// <summary>Reads JSON into plain values: objects become dictionaries, arrays object[], numbers long or double.</summary>
        public static object Decode(string json)
        {
            if (string.IsNullOrWhiteSpace(json))
                return null;
            return ToPlain(JToken.Parse(json));
        }

        /// <summary>Indents JSON text; text that is not JSON comes back unchanged.</summary>
        public static string Format(string json, OutputOptions options)
        {
            try
            {
                return JToken.Parse(json).ToString(Formatting.Indented);
            }
            catch (JsonReaderException)
            {
                return json;
            }
        }

        private static object ToPlain(JToken token)
        {
            switch (token)
            {
                case JObject obj:
                    return obj.Properties().ToDictionary(p => p.Name, p => ToPlain(p.Value));
                case JArray array:
                    return array.Select(ToPlain).ToArray();
                case JValue value:
                    return value.Value;
                default:
                    return null;
            }
        }

        private static JsonSerializer CreateSerializer(OutputOptions options)
        {
            var settings = new JsonSerializerSettings
            {
                TypeNameHandling = options.UseExtensions ? TypeNameHandling.Auto : TypeNameHandling.None,
                ConstructorHandling = ConstructorHandling.AllowNonPublicDefaultConstructor,
                ObjectCreationHandling = ObjectCreationHandling.Auto,
                ContractResolver = new XmlIgnoreContractResolver(),
                DateFormatString = options.DateTimeMilliseconds ? "yyyy'-'MM'-'dd'T'HH':'mm':'ss.fffK" : "yyyy'-'MM'-'dd'T'HH':'mm':'ssK",
                Formatting = options.FormatOutput ? Formatting.Indented : Formatting.None
            };
            return JsonSerializer.Create(settings);
        }

        /// <summary>Leaves out [XmlIgnore] members and writes properties whose setter is not public.</summary>
        private sealed class XmlIgnoreContractResolver : DefaultContractResolver
        {
            protected override JsonProperty CreateProperty(MemberInfo member, MemberSerialization memberSerialization)
            {
                var property = base.CreateProperty(member, memberSerialization);
                if (member.GetCustomAttribute<XmlIgnoreAttribute>(true) != null)
                {
                    property.Ignored = true;
                    return property;
                }
                if (!property.Writable && member is PropertyInfo info && info.GetSetMethod(true) != null)
                    property.Writable = true;
                return property;
            }
        }
    }
}
