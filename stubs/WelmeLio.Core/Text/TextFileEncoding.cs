// Stand-in for the vendor framework WelmeLio.Core (not available): the text encodings a file may
// use, detecting one from a file's first bytes and making the Encoding for one.
using System;
using System.Linq;
using System.Text;
using WelmeLio.Core.WEB.Shared;

namespace WelmeLio.Core.Text.TextFile
{
    public static class TextFileEncoding
    {
        /// <remarks>Some members have several names; they stand for one encoding.</remarks>
        public enum EncodingSupported
        {
            Unknown = 0,
            ENC_7_Bit_ASCII = 1,
            ASCII = ENC_7_Bit_ASCII,
            Ascii = ENC_7_Bit_ASCII,
            /// <summary>The local ANSI code page (Windows-1252 here).</summary>
            ENC_8_Bit_Ansi_LCP = 2,
            /// <summary>UTF-8 written with a byte-order mark.</summary>
            Enc_UTF8 = 3,
            UTF8 = Enc_UTF8,
            Utf8 = Enc_UTF8,
            UTF8Encoding = Enc_UTF8,
            ISO_EN = Enc_UTF8,
            Ecn_UTF8_noBOM = 4,
            ENC_UTF7 = 5,
            ENC_UTF16_LittleEndian = 6,
            _Unicode = ENC_UTF16_LittleEndian,
            ENC_UTF16_BigEndian = 7,
            ENC_UTF32_LittleEndian = 8,
            ENC_UTF32_BigEndian = 9,
            /// <summary>An encoding chosen by name elsewhere (a Windows code page).</summary>
            Enc_SpecificBigEndian = 10,
            Windows = Enc_SpecificBigEndian,
            Specified = Enc_SpecificBigEndian,
            Custom = Enc_SpecificBigEndian,
            ISO_FR = Enc_SpecificBigEndian
        }

        private const int SampleSize = 64 * 1024;

        static TextFileEncoding()
        {
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        /// <summary>
        /// The Encoding for <paramref name="encoding"/>. One that cannot be made here (unknown, or
        /// chosen by name) gives UTF-8 when <paramref name="createDefault"/> is set, else null.
        /// </summary>
        public static Encoding CreateEncoding(EncodingSupported encoding, bool createDefault)
        {
            switch (encoding)
            {
                case EncodingSupported.ENC_7_Bit_ASCII: return Encoding.ASCII;
                case EncodingSupported.ENC_8_Bit_Ansi_LCP: return Encoding.GetEncoding(1252);
                case EncodingSupported.Enc_UTF8: return new UTF8Encoding(true);
                case EncodingSupported.Ecn_UTF8_noBOM: return new UTF8Encoding(false);
#pragma warning disable SYSLIB0001
                case EncodingSupported.ENC_UTF7: return Encoding.UTF7;
#pragma warning restore SYSLIB0001
                case EncodingSupported.ENC_UTF16_LittleEndian: return new UnicodeEncoding(false, true);
                case EncodingSupported.ENC_UTF16_BigEndian: return new UnicodeEncoding(true, true);
                case EncodingSupported.ENC_UTF32_LittleEndian: return new UTF32Encoding(false, true);
                case EncodingSupported.ENC_UTF32_BigEndian: return new UTF32Encoding(true, true);
                default: return createDefault ? new UTF8Encoding(true) : null;
            }
        }

        public static Encoding CreateEncoding(EncodingSupported? encoding, bool createDefault)
            => encoding.HasValue ? CreateEncoding(encoding.Value, createDefault) : (createDefault ? new UTF8Encoding(true) : null);

        /// <summary>The member for an Encoding (by code page and byte-order mark).</summary>
        public static EncodingSupported DecodeEncoding(this Encoding encoding)
        {
            if (encoding == null)
                return EncodingSupported.Unknown;
            switch (encoding.CodePage)
            {
                case 20127: return EncodingSupported.ENC_7_Bit_ASCII;
                case 1252: return EncodingSupported.ENC_8_Bit_Ansi_LCP;
                case 65001: return encoding.GetPreamble().Length > 0 ? EncodingSupported.Enc_UTF8 : EncodingSupported.Ecn_UTF8_noBOM;
                case 65000: return EncodingSupported.ENC_UTF7;
                case 1200: return EncodingSupported.ENC_UTF16_LittleEndian;
                case 1201: return EncodingSupported.ENC_UTF16_BigEndian;
                case 12000: return EncodingSupported.ENC_UTF32_LittleEndian;
                case 12001: return EncodingSupported.ENC_UTF32_BigEndian;
                default: return EncodingSupported.Enc_SpecificBigEndian;
            }
        }

        /// <summary>The text an encoding is named by in a file header, such as "utf-8".</summary>
        public static string GetEncodingHeader(EncodingSupported encoding) => CreateEncoding(encoding, true).WebName;

        public static EncodingSupported? DetectFileEncoding(StreamRollback stream, EncodingSupported fallback, out int preambleLength)
            => Detect(stream, fallback, false, out preambleLength, out _);

        /// <summary>
        /// Reads the first bytes: a byte-order mark names the encoding (its length comes back in
        /// <paramref name="preambleLength"/>); otherwise valid UTF-8 with non-ASCII bytes is UTF-8,
        /// other non-ASCII bytes are the ANSI code page, and plain ASCII is <paramref name="fallback"/>
        /// (UTF-8 when that is Unknown). Nothing read gives null. <paramref name="encodingName"/> is the
        /// encoding header the text opens with (after any mark): a first line naming an encoding, as a
        /// CSV target writes it, else null. Callers skip a header as its name and one character, so
        /// the mark and the rest of the line break are taken off the start of the stream here.
        /// </summary>
        public static EncodingSupported? DetectFileEncoding(StreamRollback stream, EncodingSupported fallback, out int preambleLength, out string encodingName)
            => Detect(stream, fallback, true, out preambleLength, out encodingName);

        private static EncodingSupported? Detect(StreamRollback stream, EncodingSupported fallback, bool readHeader, out int preambleLength, out string encodingName)
        {
            preambleLength = 0;
            encodingName = null;
            var buffer = new byte[SampleSize];
            int length = 0, read;
            while (length < buffer.Length && (read = stream.Read(buffer, length, buffer.Length - length)) > 0)
                length += read;
            if (length == 0)
                return null;
            EncodingSupported result;
            if (StartsWith(buffer, length, 0xEF, 0xBB, 0xBF)) { preambleLength = 3; result = EncodingSupported.Enc_UTF8; }
            else if (StartsWith(buffer, length, 0xFF, 0xFE, 0x00, 0x00)) { preambleLength = 4; result = EncodingSupported.ENC_UTF32_LittleEndian; }
            else if (StartsWith(buffer, length, 0x00, 0x00, 0xFE, 0xFF)) { preambleLength = 4; result = EncodingSupported.ENC_UTF32_BigEndian; }
            else if (StartsWith(buffer, length, 0xFF, 0xFE)) { preambleLength = 2; result = EncodingSupported.ENC_UTF16_LittleEndian; }
            else if (StartsWith(buffer, length, 0xFE, 0xFF)) { preambleLength = 2; result = EncodingSupported.ENC_UTF16_BigEndian; }
            else
            {
                bool ascii = true;
                for (int index = 0; index < length && ascii; index++)
                    ascii = buffer[index] < 0x80;
                if (ascii)
                    result = fallback == EncodingSupported.Unknown ? EncodingSupported.Ecn_UTF8_noBOM : fallback;
                else
                    result = IsUtf8(buffer, length) ? EncodingSupported.Ecn_UTF8_noBOM : EncodingSupported.ENC_8_Bit_Ansi_LCP;
            }
            if (readHeader)
                encodingName = ReadHeader(stream, buffer, length, preambleLength);
            return result;
        }

        /// <summary>The name on the first line from <paramref name="start"/> when it names an encoding.</summary>
        private static string ReadHeader(StreamRollback stream, byte[] buffer, int length, int start)
        {
            int end = Array.IndexOf(buffer, (byte)'\n', start, Math.Min(length - start, 64));
            if (end < 0)
                return null;
            int lineEnd = end > start && buffer[end - 1] == '\r' ? end - 1 : end;
            string name = Encoding.ASCII.GetString(buffer, start, lineEnd - start);
            if (name.Length == 0 || !name.All(c => char.IsLetterOrDigit(c) || c == '-' || c == '_' || c == '.'))
                return null;
            try
            {
                Encoding.GetEncoding(name);
            }
            catch (ArgumentException)
            {
                return null;
            }
            stream.DropStart(end - name.Length);
            return name;
        }

        private static bool StartsWith(byte[] buffer, int length, params byte[] mark)
        {
            if (length < mark.Length)
                return false;
            for (int index = 0; index < mark.Length; index++)
                if (buffer[index] != mark[index])
                    return false;
            return true;
        }

        private static bool IsUtf8(byte[] buffer, int length)
        {
            int index = 0;
            while (index < length)
            {
                byte lead = buffer[index];
                int follow = lead < 0x80 ? 0 : (lead & 0xE0) == 0xC0 ? 1 : (lead & 0xF0) == 0xE0 ? 2 : (lead & 0xF8) == 0xF0 ? 3 : -1;
                if (follow < 0)
                    return false;
                // A sequence cut off by the end of the sample still counts as valid.
                for (int next = 1; next <= follow && index + next < length; next++)
                    if ((buffer[index + next] & 0xC0) != 0x80)
                        return false;
                index += follow + 1;
            }
            return true;
        }
    }
}
