/*
 * Implements device storage over the local file system, taking every incoming path as relative to
 * a root folder fixed at construction. Listing methods return records whose paths stay relative to
 * that root, while moves, deletes, folder creation and stream opening first combine the path with
 * the root. While _useShell is set, moves and deletes go through shell file operations; moves then
 * check the result on disk and fall back to the managed System.IO call if the shell move did not
 * take effect.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using DataApp.Shared.Engine.DataLocation.Container.Constant;
using DataApp.Shared.Engine.DataLocation.Container.Interface;
using DataApp.Shared.Engine.DataLocation.Container.Model;
using DataApp.Shared.Engine.DataLocation.LocationFilter;
using WelmeLio.Windows.API.Wrapper;
using static DataApp.Shared.Engine.DataLocation.Constant.Common;

namespace DataApp.Shared.Engine.DataLocation.Container.Implementation
{
    public class FileSystemStorage : IDeviceStorage
    {
        private readonly string _rootPath;
        /// <summary>
        /// Chooses between the shell route and the managed System.IO route in the delete and move
        /// methods.
        /// </summary>
        private readonly bool _useShell = true;

        public FileSystemStorage(string rootPath)
        {
            // Trailing separators are removed, so a root given as C:\data\ becomes C:\data before
            // paths are combined onto it.
            _rootPath = rootPath.TrimEnd(PathSeparators);
        }

        public Storage StorageType => Storage.Online;

        public bool DeviceTestCaps(DeviceCaps dcTest)
        {
            // Returns true when at least one requested flag is among the five supported
            // capabilities, not only when all are; a request holding none of the five gives false.
            return ((dcTest & (DeviceCaps.Read
                               | DeviceCaps.Write
                               | DeviceCaps.Folderise
                               | DeviceCaps.Hierarchies
                               | DeviceCaps.Indexing)) != 0);
        }

        /// <summary>
        /// Lazy iterator: the directory is read only when enumeration starts, so a missing folder
        /// raises its exception then, not at this call.
        /// </summary>
        public IEnumerable<FileRecord> ListFiles(string parentFolderPath, FilterAcceptReject fileFilter = null)
        {
            var dirInfo = new DirectoryInfo(MakeFullPath(parentFolderPath));
            var arrFiles = dirInfo.GetFiles();
            foreach (var fileInfo in arrFiles)
            {
                // The filter gets the bare name, while the returned record holds the path
                // relative to the root.
                if (fileFilter == null || fileFilter.TestFile(fileInfo.Name))
                    yield return ConvertFile(parentFolderPath, fileInfo);
            }
        }

        /// <summary>
        /// Same as ListFiles but for subfolders; when given, the filter is tested against the bare
        /// folder name.
        /// </summary>
        public IEnumerable<FileRecord> ListFolders(string parentFolderPath, FilterAcceptReject fileFilter = null)
        {
            var dirInfo = new DirectoryInfo(MakeFullPath(parentFolderPath));
            var arrDirs = dirInfo.GetDirectories();
            foreach (var dirInfo_ in arrDirs)
            {
                if (fileFilter == null || fileFilter.TestFile(dirInfo_.Name))
                    yield return ConvertDirectory(parentFolderPath, dirInfo_);
            }
        }

        /// <summary>
        /// Returns false without moving when the source file is missing or the target already
        /// exists, so an existing file is never overwritten.
        /// </summary>
        public bool MoveFile(string filePathFrom, string filePathTo)
        {
            var from = MakeFullPath(filePathFrom);
            var to = MakeFullPath(filePathTo);

            return
                File.Exists(from)
                && !File.Exists(to)
                // Use shell file operation, default to managed
                // if shell operation fails
                && MovePath(from, to, false);
        }

        public bool MoveFolder(string folderPathFrom, string folderPathTo)
        {
            var from = MakeFullPath(folderPathFrom);
            var to = MakeFullPath(folderPathTo);

            return
                Directory.Exists(from)
                && !Directory.Exists(to)
                // Use shell file operation, default to managed
                // if shell operation fails
                && MovePath(from, to, true);
        }

        public bool CreateFolder(string folderPath)
        {
            var folderPath_ = MakeFullPath(folderPath);

            // No overwrite, folder or file exists
            if (Directory.Exists(folderPath_) || File.Exists(folderPath_))
                return false;

            // CreateDirectory also creates any missing parent folders; the final existence check
            // becomes the result.
            Directory.CreateDirectory(folderPath_);

            return Directory.Exists(folderPath_);
        }
        public bool DeleteFiles(IEnumerable<string> filePaths)
        {
            var arrFilePaths = filePaths
                .Select(path => MakeFullPath(path))
                .ToList();

            if (_useShell)
            {
                // Passes the whole resolved list to ShellFileOperation.SendToRecycleBin in one
                // call and returns its result.
                return ShellFileOperation.SendToRecycleBin(arrFilePaths);
            }
            else
            {
                // Managed route: missing files are skipped and the result is true if at least one
                // was deleted; for example, three paths with one existing file give true.
                var intSuccessDeletes = 0;
                foreach (var filePath in arrFilePaths)
                {
                    if (File.Exists(filePath))
                    {
                        File.Delete(filePath);
                        intSuccessDeletes++;
                    }
                }

                return intSuccessDeletes > 0;
            }
        }

        public bool DeleteFolders(IEnumerable<string> folderPaths)
        {
            var arrFolderPaths = folderPaths
                .Select(path => MakeFullPath(path))
                .ToList();

            if (_useShell)
            {
                return ShellFileOperation.SendToRecycleBin(arrFolderPaths);
            }
            else
            {
                var intSuccessDeletes = 0;
                foreach (var folderPath in arrFolderPaths)
                {
                    if (Directory.Exists(folderPath))
                    {
                        // Deletes recursively, removing the folder together with all its contents.
                        Directory.Delete(folderPath, true);
                        intSuccessDeletes++;
                    }
                }

                return intSuccessDeletes > 0;
            }
        }

        public Stream OpenRead(string filePath)
        {
            return new FileStream(MakeFullPath(filePath)
                                  , FileMode.Open
                                  , FileAccess.Read
                                  , FileShare.Read
                                  , BUFFER_SIZE
                                  , FileOptions.SequentialScan);
        }

        public Stream OpenWrite(string filePath)
        {
            // OpenOrCreate does not truncate, so writing fewer bytes than an existing file holds
            // leaves its old tail in place; FileShare.None blocks other opens until the stream is
            // disposed.
            return new FileStream(MakeFullPath(filePath)
                                  , FileMode.OpenOrCreate
                                  , FileAccess.Write
                                  , FileShare.None
                                  , BUFFER_SIZE
                                  , FileOptions.SequentialScan);
        }

        #region Private Methods

        private string MakeFullPath(string relativePath)
        {
            // Path.Combine drops the root when relativePath is itself rooted, so an absolute
            // argument is used as given.
            return Path.Combine(_rootPath, relativePath);
        }

        private bool MovePath(string fullPathFrom, string fullPathTo, bool isDirectory)
        {
            // After the shell move the result is checked on disk; the managed move runs only if
            // the target is absent or the source remains, and it throws on failure, so reaching
            // the final return means the move happened.
            if (_useShell)
            {
                ShellFileOperation.FileMoveQuiet(new[] { fullPathFrom }, fullPathTo, true);
                if (PathMoved(fullPathFrom, fullPathTo, isDirectory))
                    return true;
            }

            if (isDirectory)
                Directory.Move(fullPathFrom, fullPathTo);
            else
                File.Move(fullPathFrom, fullPathTo);

            return true;
        }

        private static bool PathMoved(string fullPathFrom, string fullPathTo, bool isDirectory)
        {
            var bExistsTo = isDirectory ? Directory.Exists(fullPathTo) : File.Exists(fullPathTo);
            var bExistsFrom = isDirectory ? Directory.Exists(fullPathFrom) : File.Exists(fullPathFrom);

            return bExistsTo && !bExistsFrom; // Assume move succeeded
        }

        private FileRecord ConvertFile(string rootPath, FileInfo fsiConvert)
        {
            // FullPath is the parent path as passed in plus the name, so with parent sub and file
            // a.txt it holds sub\a.txt, not an absolute path.
            return new FileRecord
            {
                FullPath = Path.Combine(rootPath, fsiConvert.Name),
                Size = fsiConvert.Length,
                Attributes = fsiConvert.Attributes,
                LastAccessTime = fsiConvert.LastAccessTime,
                CreationTime = fsiConvert.CreationTime,
                LastWriteTime = fsiConvert.LastWriteTime,
            };
        }

        /// <summary>
        /// Folders are recorded with a size of 0.
        /// </summary>
        private FileRecord ConvertDirectory(string rootPath, DirectoryInfo fsiConvert)
        {
            return new FileRecord
            {
                FullPath = Path.Combine(rootPath, fsiConvert.Name),
                Size = 0,
                Attributes = fsiConvert.Attributes,
                LastAccessTime = fsiConvert.LastAccessTime,
                CreationTime = fsiConvert.CreationTime,
                LastWriteTime = fsiConvert.LastWriteTime,
            };
        }

        #endregion
    }
}
