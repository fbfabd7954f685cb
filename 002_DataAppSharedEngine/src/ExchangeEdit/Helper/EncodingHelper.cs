/*
 * Picks the encoding for a document whose encoding was detected. When detection found only ASCII
 * or a custom encoding and the fallback factory is set to Custom, the factory's encoding wins;
 * otherwise the detected encoding is built by the library with true as its second argument.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.TextFile;
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    public static class EncodingHelper
    {
        /// <summary>
        /// Create encoding object based on encoding supported
        /// </summary>
        /// <param name="encodingDetected"></param>
        /// <param name="fallbackFactory"></param>
        /// <returns></returns>
        public static Encoding CreateEncodingWithFallback(TextFileEncoding.EncodingSupported encodingDetected, ITextEncodingFactory fallbackFactory)
        {
            if (encodingDetected == TextFileEncoding.EncodingSupported.ASCII || encodingDetected == TextFileEncoding.EncodingSupported.Custom)
            {
                if (fallbackFactory.Encoding == TextFileEncoding.EncodingSupported.Custom)
                {
                    return fallbackFactory.CreateEncoding();
                }
            }
            // The factory is only read in the ASCII or Custom case, so other detected values never
            // touch it.
            return TextFileEncoding.CreateEncoding(encodingDetected, true);
        }
    }
}
