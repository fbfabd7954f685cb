// Stand-in for the vendor framework WelmeLio.Core (not available): gzip recognition and file names
// of compressed files.
using System;
using System.IO;

namespace WelmeLio.Core.IO.Helper
{
    public static class CompressionHelper
    {
        private static readonly string[] s_extensions = { ".gz", ".gzip" };

        /// <summary>Reads the first two bytes and tells whether they are the gzip mark (1F 8B); the bytes stay read.</summary>
        public static bool IsPossiblyGZippedStream(Stream stream)
        {
            int first = stream.ReadByte();
            int second = first < 0 ? -1 : stream.ReadByte();
            return first == 0x1F && second == 0x8B;
        }

        /// <summary>The name without a trailing ".gz" or ".gzip", so "data.csv.gz" gives "data.csv".</summary>
        public static string RemoveCompressedExtension(string fileName)
        {
            if (string.IsNullOrEmpty(fileName))
                return fileName;
            foreach (var extension in s_extensions)
                if (fileName.EndsWith(extension, StringComparison.OrdinalIgnoreCase))
                    return fileName.Substring(0, fileName.Length - extension.Length);
            return fileName;
        }
    }
}
