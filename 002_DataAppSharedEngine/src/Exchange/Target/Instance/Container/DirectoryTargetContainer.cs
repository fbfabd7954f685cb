/*
 * Container for local folder targets. File names are resolved against DirectoryPath, file sinks
 * open on the given path, and CheckDirectory creates missing parent folders before writing.
 */
using System.IO;

using DataApp.Shared.Engine.Exchange.Target.Common;
using DataApp.Shared.Engine.Exchange.Target.Sink;

using WelmeLio.Core.IO;
using static WelmeLio.Core.Text.Extensions.LineBreak;

using System.Text;


namespace DataApp.Shared.Engine.Exchange.Target.Instance.Container
{
    public class DirectoryTargetContainer : BaseTargetContainerFileDescriptor, Interface.ITargetContainerDescriptorStream
    {
        public DirectoryTargetContainer()
        {
        }

        private bool _createDirectory;

        public bool CreateDirectory { get { return _createDirectory; } set { _createDirectory = value; } }

        #region ITargetContainerDescriptorStream Members

        public string RebaseTargetPath(string strFileName)
        {
            return LocalPath.FullPath(DirectoryPath, strFileName);
        }

        public Interface.ISinkBinary CreateSink(string strFileName)
        {
            // The sink gets the name exactly as passed, so callers wanting it under DirectoryPath
            // rebase it first.
            return new SinkBinary_File(strFileName);
        }

        public Interface.ISinkText CreateSink(string strFileName, Encoding encText, WelmeLio.Core.Text.Extensions.LineBreak.Format lineSeperator)
        {
            // The encoding and line-break format are handed to the file sink unchanged.
            return new SinkText_File(strFileName, encText, lineSeperator);
        }

        #endregion

        /// <summary>
        /// Creates every missing folder on the path of the given file, under DirectoryPath.
        /// </summary>
        internal override void CheckDirectory(string location)
        {
            // GetDirectoryName takes the parent folder of the rebased path, so "C:\out\sub\a.csv"
            // gives "C:\out\sub".
            string strDirectory = global::System.IO.Path.GetDirectoryName(RebaseTargetPath(location));
            // GetDirectoryName returns null for a root path and an empty string for a bare file
            // name, and both skip creation. Directory.CreateDirectory does nothing when the folder
            // already exists.
            if (!string.IsNullOrEmpty(strDirectory))
                Directory.CreateDirectory(strDirectory);
        }
    }
}
