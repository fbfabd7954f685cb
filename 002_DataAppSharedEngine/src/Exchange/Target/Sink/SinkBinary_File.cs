/*
 * Writes raw bytes to a local file through one reusable FileStream. OutputOpen either truncates
 * the file or opens it for appending, and OutputClose disposes the stream. A final close after a
 * failed run deletes the file.
 */
using DataApp.Shared.Engine.Exchange.Target.Interface;
using System;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Target.Sink
{
    public class SinkBinary_File : ISinkBinary
    {
        #region Class Fields

        private readonly string _strFileName;
        private Stream          _streamOut;

        /// <summary>
        /// Used as the FileStream buffer, so writes reach the disk in chunks of up to this size.
        /// </summary>
        private const int BUFFER_SIZE   =  0x10000; // 64 KB

        #endregion

        #region Constructors

        public SinkBinary_File(string strFileName)
        {
            _strFileName    = strFileName;
        }

        #endregion

        #region ISink Interface

        public string FileName { get { return _strFileName; } }
        public Stream Output { get { return _streamOut; } }

        public virtual void OutputOpen(bool append)
        {
            if (_streamOut != null) return;

            // Append opens at the end of the file and creates it if it is missing; Create
            // truncates the file. FileShare.Read lets other readers open the file while it is
            // being written.
            _streamOut      = new FileStream(
                        _strFileName
                    ,   (append ? FileMode.Append : FileMode.Create)
                    ,   FileAccess.Write, FileShare.Read, BUFFER_SIZE, FileOptions.SequentialScan
                    );
        }

        public virtual void OutputClose(bool finalClose, bool bSucessful)
        {
            if (_streamOut == null) return;

            _streamOut.Dispose();
            _streamOut      = null;

            // The stream is already closed at this point, so the delete does not collide with this
            // sink's own handle; a failed delete is ignored.
            if (finalClose && !bSucessful)
            {
                // Delete the file, if it exists
                // Don't care if fails
                try { File.Delete(_strFileName); } catch (Exception) { }
            }
        }
        #endregion
    }
}
