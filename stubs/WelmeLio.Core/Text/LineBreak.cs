// Stand-in for the vendor framework WelmeLio.Core (not available): line-break styles.
using System.Text.RegularExpressions;

namespace WelmeLio.Core.Text.Extensions
{
    public static class LineBreak
    {
        public enum Format
        {
            CRLF,
            NewLine,
            Return
        }

        /// <summary>Matches any one line break: CR LF, LF or CR.</summary>
        public static Regex Expression { get; } = new Regex(@"\r\n|\n|\r", RegexOptions.Compiled);

        public static string FormatToString(this Format format)
        {
            switch (format)
            {
                case Format.NewLine: return "\n";
                case Format.Return: return "\r";
                default: return "\r\n";
            }
        }
    }
}
