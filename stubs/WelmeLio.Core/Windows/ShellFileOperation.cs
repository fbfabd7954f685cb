// Stand-in for the vendor framework WelmeLio.Windows (not available): shell file operations. There
// is no recycle bin here, so "send to recycle bin" deletes for good and the quiet move is a plain
// move.
using System.Collections.Generic;
using System.IO;

namespace WelmeLio.Windows.API.Wrapper
{
    public static class ShellFileOperation
    {
        /// <summary>Deletes every file or folder (with its contents); false if any path was missing or could not be removed.</summary>
        public static bool SendToRecycleBin(IEnumerable<string> paths)
        {
            bool allDone = true;
            foreach (var path in paths)
            {
                try
                {
                    if (File.Exists(path))
                        File.Delete(path);
                    else if (Directory.Exists(path))
                        Directory.Delete(path, true);
                    else
                        allDone = false;
                }
                catch (IOException) { allDone = false; }
                catch (System.UnauthorizedAccessException) { allDone = false; }
            }
            return allDone;
        }

        /// <summary>
        /// Moves one path to <paramref name="pathTo"/>, or several paths into the folder
        /// <paramref name="pathTo"/>. Failures are not reported; the caller checks the result on disk.
        /// </summary>
        public static void FileMoveQuiet(string[] pathsFrom, string pathTo, bool allowUndo)
        {
            foreach (var pathFrom in pathsFrom)
            {
                var target = pathsFrom.Length == 1 ? pathTo : Path.Combine(pathTo, Path.GetFileName(pathFrom));
                try
                {
                    if (Directory.Exists(pathFrom))
                        Directory.Move(pathFrom, target);
                    else
                        File.Move(pathFrom, target);
                }
                catch (IOException) { }
                catch (System.UnauthorizedAccessException) { }
            }
        }
    }
}
