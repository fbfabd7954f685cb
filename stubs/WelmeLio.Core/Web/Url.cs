// Stand-in for the vendor framework WelmeLio.Core (not available): a URL split into its parts.
using System;
using System.Text;
using System.Text.RegularExpressions;
using WelmeLio.Core.WEB.Location.Extras;

namespace WelmeLio.Core.WEB.Location.Extras
{
    [Flags]
    public enum PartType
    {
        None = 0,
        Schema = 1,
        Host = 2,
        Port = 4,
        Path = 8,
        Page = 16,
        Query = 32,
        Fragment = 64
    }
}

namespace WelmeLio.Core.WEB.Location
{
    /// <summary>
    /// A URL read part by part: "https://host:8080/dir/page.html?q=1#top" has schema, host, port,
    /// path "/dir/", page "page.html", query "q=1" and fragment "top". Text without a schema is
    /// still read, so "www.site.com/a" has a host and a path.
    /// </summary>
    public class Url
    {
        private static readonly Regex Pattern = new Regex(
            @"^(?:(?<schema>[A-Za-z][A-Za-z0-9+.\-]*):(?://)?)?(?<host>[^/?#:\s]+\.[^/?#:\s]+|localhost)?(?::(?<port>\d+))?(?<path>/(?:[^?#]*/)?)?(?<page>[^/?#]+)?(?:\?(?<query>[^#]*))?(?:#(?<fragment>.*))?$",
            RegexOptions.Compiled | RegexOptions.CultureInvariant);

        public Url(string url)
            : this(url, null)
        {
        }

        /// <summary>Reads <paramref name="url"/>; <paramref name="defaultSchema"/> is taken when it names none.</summary>
        public Url(string url, string defaultSchema)
        {
            var text = (url ?? string.Empty).Trim();
            var match = Pattern.Match(text);
            if (!match.Success)
            {
                Page = text;
                PartsPresent = text.Length > 0 ? PartType.Page : PartType.None;
                Schema = defaultSchema;
                return;
            }
            Schema = Read(match, "schema", PartType.Schema);
            Host = Read(match, "host", PartType.Host);
            var port = Read(match, "port", PartType.Port);
            Path = Read(match, "path", PartType.Path);
            Page = Read(match, "page", PartType.Page);
            Query = Read(match, "query", PartType.Query);
            Fragment = Read(match, "fragment", PartType.Fragment);
            if (Host == null && Schema != null && !string.Equals(Schema, "file", StringComparison.OrdinalIgnoreCase) && Path == null)
            {
                // "name:text" with no host is not a URL with a schema.
                PartsPresent &= ~PartType.Schema;
                Page = text;
                Schema = null;
            }
            if (Schema == null)
                Schema = defaultSchema;
            if (port != null)
                PortNumber = int.Parse(port);
            else if (Schema != null)
                PortNumber = string.Equals(Schema, "https", StringComparison.OrdinalIgnoreCase) ? 443 : string.Equals(Schema, "http", StringComparison.OrdinalIgnoreCase) ? 80 : 0;
        }

        public PartType PartsPresent { get; private set; }

        public string Schema { get; private set; }

        public string Host { get; }

        public int PortNumber { get; }

        public string Path { get; }

        public string Page { get; private set; }

        public string Query { get; }

        public string Fragment { get; }

        /// <summary>
        /// True when it has a host, or is a file URL with a path (and, if <paramref name="requireSchema"/>,
        /// a schema or a default one).
        /// </summary>
        public bool IsAbsolute(bool requireSchema)
            => ((PartsPresent & PartType.Host) != 0 || (string.Equals(Schema, "file", StringComparison.OrdinalIgnoreCase) && (PartsPresent & PartType.Path) != 0))
               && (!requireSchema || !string.IsNullOrEmpty(Schema));

        public override string ToString() => ToString(PartsPresent, false, true);

        /// <summary>
        /// The chosen parts only. With <paramref name="encode"/> the path, page, query and fragment
        /// are percent-encoded; with <paramref name="separators"/> each part keeps the marks that
        /// join it to the rest ("://", ":", "?", "#").
        /// </summary>
        public string ToString(PartType parts, bool encode, bool separators)
        {
            var result = new StringBuilder();
            if ((parts & PartType.Schema) != 0 && (PartsPresent & PartType.Schema) != 0)
                result.Append(Schema).Append(separators ? "://" : string.Empty);
            if ((parts & PartType.Host) != 0 && Host != null)
                result.Append(Host);
            if ((parts & PartType.Port) != 0 && (PartsPresent & PartType.Port) != 0)
                result.Append(separators ? ":" : string.Empty).Append(PortNumber);
            if ((parts & PartType.Path) != 0 && Path != null)
                result.Append(encode ? Uri.EscapeUriString(Path) : Path);
            if ((parts & PartType.Page) != 0 && Page != null)
                result.Append(encode ? Uri.EscapeDataString(Page) : Page);
            if ((parts & PartType.Query) != 0 && Query != null)
                result.Append(separators ? "?" : string.Empty).Append(encode ? Uri.EscapeUriString(Query) : Query);
            if ((parts & PartType.Fragment) != 0 && Fragment != null)
                result.Append(separators ? "#" : string.Empty).Append(encode ? Uri.EscapeDataString(Fragment) : Fragment);
            return result.ToString();
        }

        private string Read(Match match, string group, PartType part)
        {
            var value = match.Groups[group];
            if (!value.Success || value.Length == 0)
                return null;
            PartsPresent |= part;
            return value.Value;
        }
    }
}
