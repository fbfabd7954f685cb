/*
 * Writes text to a local file through a buffered FileStream wrapped in a StreamWriter that uses
 * the configured encoding and line separator. OutputOpen truncates the file or appends to it, and
 * OutputClose disposes the writer and then the stream. A final close after a failed run deletes
 * the file. A non-null writer marks the sink as open, which makes repeated open and close calls
 * harmless.
 */
using DataApp.Shared.Engine.Exchange.Target.Interface;
using System;
using System.IO;
using System.Text;
using static WelmeLio.Core.Text.Extensions.LineBreak;

namespace DataApp.Shared.Engine.Exchange.Target.Sink
{
    public class SinkText_File : ISinkText
    {
        #region Class Fields

        private readonly string     _strFileName;
        private readonly Encoding   _encText;
        private readonly Format     _lineSeperator;

        private FileStream	_streamWrite;
        private StreamWriter _writerOut;

        /// <summary>
        /// The same size is used for the stream buffer and the writer buffer.
        /// </summary>
        private const int BUFFER_SIZE	=  0x10000; // 64 KB

        #endregion

        #region Constructors

        public SinkText_File(
                string      strFileName
            ,   Encoding    encText
            ,   Format      lineSeperator
            )
        {
            _strFileName    = strFileName;
            _encText        = encText;
            _lineSeperator  = lineSeperator;
        }

        #endregion

        #region ISinkText Interface

        public string FileName { get { return _strFileName; } }

        public Encoding TextEncoding { get { return _encText; } }
        public TextWriter Output { get { return _writerOut; } }

        public virtual void OutputOpen(bool append)
        {
            if (_writerOut != null) return;

            // Append creates a missing file and writes after the existing bytes, while Create
            // truncates. FileShare.Read allows readers while the file is open.
            _streamWrite    = new FileStream(
                        _strFileName
                    ,   (append ? FileMode.Append : FileMode.Create)
                    ,   FileAccess.Write, FileShare.Read, BUFFER_SIZE, FileOptions.SequentialScan
                );

            // Create a new text writer which utilises our file stream
            _writerOut          = new StreamWriter(_streamWrite, _encText, BUFFER_SIZE, true);
            // Sets the text emitted by WriteLine, replacing the platform default.
            _writerOut.NewLine  = _lineSeperator.FormatToString();
        }

        public virtual void OutputClose(bool finalClose, bool bSucessful)
        {
            if (_writerOut == null) return;

            // Dispose writer (flush + close)
            _writerOut.Dispose();
            // The writer was created with leaveOpen true, so its dispose flushes text into the
            // stream but leaves the stream open.
            _writerOut      = null;

            // Close and release file stream
            if (_streamWrite != null)
            {
                // The stream is disposed here and must be closed after the writer, because
                // disposing it first would lose the writer's final flush.
                _streamWrite.Dispose();
                _streamWrite    = null;
            }

            // Clean up if we don't want this file anymore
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
