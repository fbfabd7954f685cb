// Stand-in for the vendor framework WelmeLio.Core (not available): MIME content types, parsed from a
// header or found from a file name.
using System;
using System.Collections.Generic;
using System.IO;

namespace WelmeLio.Core.WEB.Common.MIMETypes
{
    /// <summary>The top-level part of a MIME type.</summary>
    public enum FileDisposition
    {
        Unknown,
        Text,
        Application,
        Image,
        Audio,
        Video,
        Multipart
    }

    public class MIMEType
    {
        public MIMEType(FileDisposition disposition, string subType)
        {
            Disposition = disposition;
            SubType = subType ?? string.Empty;
        }

        public FileDisposition Disposition { get; }

        public string SubType { get; }

        /// <summary>Parses "type/subtype" (parameters such as "; charset=utf-8" are dropped); null for empty text.</summary>
        public static MIMEType Parse(string contentType)
        {
            if (string.IsNullOrWhiteSpace(contentType))
                return null;
            string text = contentType.Split(';')[0].Trim();
            int slash = text.IndexOf('/');
            string type = slash < 0 ? text : text.Substring(0, slash);
            string subType = slash < 0 ? string.Empty : text.Substring(slash + 1);
            if (!Enum.TryParse(type, true, out FileDisposition disposition) || disposition == FileDisposition.Unknown)
                disposition = FileDisposition.Unknown;
            return new MIMEType(disposition, subType.ToLowerInvariant());
        }

        public bool IsHTML() => SubType == "html" || SubType == "xhtml+xml";

        public override string ToString() => Disposition.ToString().ToLowerInvariant() + "/" + SubType;
    }

    public static class MIMETypeHelper
    {
        private static readonly Dictionary<string, MIMEType> s_byExtension = new Dictionary<string, MIMEType>(StringComparer.OrdinalIgnoreCase)
        {
            [".csv"] = new MIMEType(FileDisposition.Text, "csv"),
            [".tsv"] = new MIMEType(FileDisposition.Text, "tab-separated-values"),
            [".txt"] = new MIMEType(FileDisposition.Text, "plain"),
            [".htm"] = new MIMEType(FileDisposition.Text, "html"),
            [".html"] = new MIMEType(FileDisposition.Text, "html"),
            [".xml"] = new MIMEType(FileDisposition.Text, "xml"),
            [".md"] = new MIMEType(FileDisposition.Text, "markdown"),
            [".json"] = new MIMEType(FileDisposition.Application, "json"),
            [".sql"] = new MIMEType(FileDisposition.Application, "sql"),
        };

        /// <summary>The type for the file's extension; application/octet-stream when it is not known.</summary>
        public static MIMEType FromFileName(string fileName)
        {
            string extension = Path.GetExtension(fileName ?? string.Empty);
            return s_byExtension.TryGetValue(extension, out var type) ? type : new MIMEType(FileDisposition.Application, "octet-stream");
        }
    }
}
