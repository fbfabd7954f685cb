/*
 * Holds shared I/O constants: a 64 KiB buffer size for file streams and both path separator
 * characters.
 */
using System.IO;

namespace DataApp.Shared.Engine.DataLocation.Constant
{
    public static class Common
    {
        public const int BUFFER_SIZE = 65536;

        public static char[] PathSeparators = new[] { Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar };
    }
}
