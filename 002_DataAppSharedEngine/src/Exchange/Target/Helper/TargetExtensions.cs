/*
 * Picks the text encoding a target writes with, from the profile's settings and the source's
 * encoding, and falls back to UTF-8.
 */
using DataApp.Shared.Engine.Exchange.Target.Instance.Target;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.Engine.Scripting;
using DataApp.Shared.Engine.Scripting.Constant;
using DataApp.Shared.Engine.Scripting.Interface;

using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.Data.Schema.PropertyType;
using WelmeLio.Core.Architecture.Logging.Interface;


using System.Text;

namespace DataApp.Shared.Engine.Exchange.Target.Helper
{
    public static class TargetExtensions
    {
        // Code pages other than the Unicode ones and ASCII are only known once this provider is registered.
        static TargetExtensions() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

        /// <summary>
        /// The checks run in order: the source encoding when the profile allows it and one is
        /// given, then a named code page in Specified mode, then the encoding for the chosen enum
        /// value, and last UTF-8.
        /// </summary>
        public static Encoding CreateEncoding(this Interface.ITargetInstanceDescriptorText profileDescriptor, Encoding sourceEncoding)
        {
            Encoding encoding = null;

            if (profileDescriptor.UseSourceEncoding && sourceEncoding != null)
                return sourceEncoding;

            if (encoding == null && profileDescriptor.Encoding == TextFileEncoding.EncodingSupported.Specified && !string.IsNullOrWhiteSpace(profileDescriptor.EncodingSpecific))
            {
                try
                {
                    // An unknown name makes GetEncoding throw. The empty catch leaves encoding
                    // null, so "no-such-page" in Specified mode ends as UTF-8.
                    encoding = Encoding.GetEncoding(profileDescriptor.EncodingSpecific);
                }
                catch { }
            }

            // This step is skipped in Specified mode, so Specified with a blank or bad name drops
            // straight to the UTF-8 fallback.
            if (encoding == null && profileDescriptor.Encoding != TextFileEncoding.EncodingSupported.Specified)
                encoding = TextFileEncoding.CreateEncoding(profileDescriptor.Encoding, true);

            if (encoding == null)
                encoding = TextFileEncoding.CreateEncoding(TextFileEncoding.EncodingSupported.UTF8, true);

            return encoding;
        }
    }
}
