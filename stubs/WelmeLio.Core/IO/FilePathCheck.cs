// Stand-in for the vendor framework WelmeLio.Core (not available): checks on a file path before a
// file is written there.
using System;
using System.IO;

namespace WelmeLio.Core.IO.Common
{
    public static class FilePathCheck
    {
        /// <summary>True when <paramref name="filePath"/> is a full file path with valid characters, in a folder that exists, and not a folder itself.</summary>
        public static bool IsValidSaveLocation(string filePath)
        {
            if (string.IsNullOrWhiteSpace(filePath) || filePath.IndexOfAny(Path.GetInvalidPathChars()) >= 0)
                return false;
            try
            {
                string fileName = Path.GetFileName(filePath);
                if (string.IsNullOrEmpty(fileName) || fileName.IndexOfAny(Path.GetInvalidFileNameChars()) >= 0)
                    return false;
                string folder = Path.GetDirectoryName(Path.GetFullPath(filePath));
                return !string.IsNullOrEmpty(folder) && Directory.Exists(folder) && !Directory.Exists(filePath);
            }
            catch (Exception exception) when (exception is ArgumentException || exception is NotSupportedException || exception is PathTooLongException)
            {
                return false;
            }
        }
    }
}
