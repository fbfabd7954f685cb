/*
 * Container that sends target output to Azure blob storage. It builds a forward-slash blob path
 * from DirectoryPath and a file name, then gives the connection string, container name and path to
 * binary or text blob sinks. Folder checks are a no-op because CheckDirectory has an empty body.
 */
using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Sink;
using DataApp.Shared.Engine.Helper;

using WelmeLio.Core.IO;
using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Data.Schema.PropertyType;

using System;
using System.ComponentModel;
using System.Data.SqlClient;

using System.Text;


namespace DataApp.Shared.Engine.Exchange.Target.Instance.Container
{
    public class AzureBlobTargetContainer : BaseTargetContainerFileDescriptor, Interface.ITargetContainerDescriptorStream
    {
        /// <summary>
        /// Connection settings are held as plain fields and read only when a sink is created.
        /// </summary>
        private string _connectionString;
        private string _containerName;

        public AzureBlobTargetContainer()
        {
        }

        [Category("Uri Location"), ShowInHelp(Help = "The Azure connection, include authentication paramaters")]
        public string ConnectionString { get { return this._connectionString; } set { this._connectionString = value; } }

        [Category("Uri Location"), ShowInHelp(Help = "The Azure API container")]
        public string ContainerName { get { return this._containerName; } set { this._containerName = value; } }

        /// <summary>
        /// Holds both separator kinds, so leading and trailing '/' or '\' are trimmed on Windows.
        /// On other platforms both entries are '/', and '\' is not trimmed.
        /// </summary>
        private static readonly char[] s_DirSeps = new char[] { global::System.IO.Path.AltDirectorySeparatorChar, global::System.IO.Path.DirectorySeparatorChar };

        #region ITargetContainerDescriptorStream Members

        /// <summary>
        /// Create a full resolved path and file name
        /// </summary>
        /// <param name="strFileName">path</param>
        /// <returns>The full path</returns>
        public string RebaseTargetPath(string strFileName)
        {
            string strNewPath;

            // With no DirectoryPath, the file name alone, with its leading separators removed,
            // becomes the blob path.
            if (string.IsNullOrEmpty(this.DirectoryPath))
            {
                strNewPath = strFileName.TrimStart(s_DirSeps);
            }
            else
            {
                // The parts are joined with '/' on every platform. For example, "\exports\" and
                // "/a/b.csv" give "exports/a/b.csv" before cleaning, and separators inside either
                // part are kept.
                strNewPath = this.DirectoryPath.Trim(s_DirSeps) + '/' + strFileName.TrimStart(s_DirSeps);
            }

            return PathHelper.CleanRemoteFilePath(strNewPath);
        }

        /// <summary>
        /// Create a binary sink with the associated file name
        /// </summary>
        /// <param name="strFileName">Abosolute path</param>
        /// <returns>The createde sink</returns>
        public Interface.ISinkBinary CreateSink(string strFileName)
        {
            // Reads the current connection string and container name. Nothing is checked here, so
            // empty values reach the sink as they are.
            return new SinkBinary_AzureBlob(this._connectionString, this._containerName, strFileName);
        }

        /// <summary>
        /// Create a text sink with associated file name and encoding
        /// </summary>
        /// <param name="strFileName">Absolute path</param>
        /// <param name="encText">Required target encoding</param>
        /// <returns>The created sink</returns>
        public Interface.ISinkText CreateSink(string strFileName, Encoding encText, Format lineSeperator)
        {
            // Takes the same settings as the binary sink, plus the encoding and line-break format
            // for the text.
            return new SinkText_AzureBlob(this._connectionString, this._containerName, strFileName, encText, lineSeperator);
        }

        #endregion

        /// <summary>
        /// Does nothing, so a profile's CreateDirectory flag has no effect on blob targets.
        /// </summary>
        internal override void CheckDirectory(string location)
        {
        }
    }
}
