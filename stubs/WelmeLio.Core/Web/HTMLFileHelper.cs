// Stand-in for the vendor framework WelmeLio.Core (not available): finding the character encoding
// of an HTML page from its first bytes.
using System;
using System.Text;
using System.Text.RegularExpressions;
using WelmeLio.Core.WEB.Shared;

namespace WelmeLio.Core.WEB.Helper
{
    public static class HTMLFileHelper
    {
        /// <summary>How much of the page is searched for a byte-order mark or a meta charset.</summary>
        private const int PrescanSize = 4096;

        /// <summary>Both &lt;meta charset="x"&gt; and &lt;meta http-equiv="Content-Type" content="text/html; charset=x"&gt;.</summary>
        private static readonly Regex s_metaCharset = new Regex(
            @"<meta\b[^>]*?charset\s*=\s*[""']?\s*(?<name>[A-Za-z0-9_.:\-]+)",
            RegexOptions.IgnoreCase | RegexOptions.CultureInvariant);

        static HTMLFileHelper()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// Reads the start of the page: a byte-order mark names the encoding, else the first meta
        /// charset does; an unknown name or none gives <paramref name="fallback"/>. The bytes read
        /// stay in <paramref name="stream"/> for a rollback.
        /// </summary>
        public static Encoding DetectEncoding(StreamRollback stream, Encoding fallback)
        {
            var buffer = new byte[PrescanSize];
            int length = 0, read;
            while (length < buffer.Length && (read = stream.Read(buffer, length, buffer.Length - length)) > 0)
                length += read;

            if (length >= 3 && buffer[0] == 0xEF && buffer[1] == 0xBB && buffer[2] == 0xBF)
                return Encoding.UTF8;
            if (length >= 2 && buffer[0] == 0xFF && buffer[1] == 0xFE)
                return Encoding.Unicode;
            if (length >= 2 && buffer[0] == 0xFE && buffer[1] == 0xFF)
                return Encoding.BigEndianUnicode;

            // The markup itself is ASCII in every encoding a meta charset can name.
            var match = s_metaCharset.Match(Encoding.ASCII.GetString(buffer, 0, length));
            if (match.Success)
            {
                try
                {
                    return Encoding.GetEncoding(match.Groups["name"].Value);
                }
                catch (ArgumentException)
                {
                }
            }
            return fallback;
        }
    }
}
