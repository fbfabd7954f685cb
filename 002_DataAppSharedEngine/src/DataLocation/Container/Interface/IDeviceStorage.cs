using DataApp.Shared.Engine.DataLocation.Container.Constant;
using DataApp.Shared.Engine.DataLocation.Container.Model;
using DataApp.Shared.Engine.DataLocation.LocationFilter;
using System.Collections.Generic;
using System.IO;

namespace DataApp.Shared.Engine.DataLocation.Container.Interface
{
    /// <summary>An IDevice storage interface.</summary>
    public interface IDeviceStorage
    {
        /// <summary>Type of the storage.</summary>
        Storage StorageType { get; }

        /// <summary>Device test caps.</summary>
        /// <param name="dcTest">The CTest to process.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        bool DeviceTestCaps(DeviceCaps dcTest);

        /// <summary>Enumerates list files in this collection.</summary>
        /// <param name="parentFolderPath">Full pathname of the parent folder file.</param>
        /// <param name="fileFilter">(Optional) Filter to determine which items recieved as part of the folder.</param>
        /// <returns>An enumerator that allows foreach to be used to describe list files in this collection.</returns>
        IEnumerable<FileRecord> ListFiles(string parentFolderPath, FilterAcceptReject? fileFilter = null);

        /// <summary>Enumerates list folders in this collection.</summary>
        /// <param name="parentFolderPath">Full pathname of the parent folder file.</param>
        /// <param name="fileFilter">(Optional) Filter to determine which items recieved as part of the folder.</param>
        /// <returns>An enumerator that allows foreach to be used to describe list folders in this collection.</returns>
        IEnumerable<FileRecord> ListFolders(string parentFolderPath, FilterAcceptReject? fileFilter = null);

        /// <summary>Move file.</summary>
        /// <param name="filePathFrom">Full pathname of the file file path from.</param>
        /// <param name="filePathTo">Full pathname of the file file path to.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        bool MoveFile(string filePathFrom, string filePathTo);

        /// <summary>Move folder.</summary>
        /// <param name="folderPathFrom">Full pathname of the folder file path from.</param>
        /// <param name="folderPathTo">Full pathname of the folder file path to.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        bool MoveFolder(string folderPathFrom, string folderPathTo);

        /// <summary>Creates a folder.</summary>
        /// <param name="folderPath">Full pathname of the folder file.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        bool CreateFolder(string folderPath);

        /// <summary>Deletes the files described by filePaths.</summary>
        /// <param name="filePaths">Full pathname of the file files.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        bool DeleteFiles(IEnumerable<string> filePaths);

        /// <summary>Deletes the folders described by folderPaths.</summary>
        /// <param name="folderPaths">Full pathname of the folder files.</param>
        /// <returns>True if it succeeds, false if it fails.</returns>
        bool DeleteFolders(IEnumerable<string> folderPaths);

        /// <summary>Opens the read.</summary>
        /// <param name="filePath">Full pathname of the file file.</param>
        /// <returns>A Stream.</returns>
        Stream OpenRead(string filePath);


        /// <summary>Opens the write.</summary>
        /// <param name="filePath">Full pathname of the file file.</param>
        /// <returns>A Stream.</returns>
        Stream OpenWrite(string filePath);
    }
}
