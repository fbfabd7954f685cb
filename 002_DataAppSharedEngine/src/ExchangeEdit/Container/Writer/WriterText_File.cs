using System;
using System.IO;
using System.IO.Compression;
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.ExchangeEdit.Container.Writer
{
    /// <summary>
    /// Bind to a file on the native operating system
    /// </summary>
    public class WriterText_File : IWriterText
    {
        public const int BUFFER_SIZE = 64 * 1024;

        private readonly string _strFileName;
        private readonly Encoding _encText;
        private readonly LineBreak.Format _lineSeperator;
        private readonly bool _compress;
        private readonly NameValueBagObject _valueBag;
        private FileStream _streamFile;
        private Stream _streamCompressed;
        private Stream _streamOut;
        private StreamWriter _writerOut;

        public WriterText_File(string strFileName, Encoding encText,
            LineBreak.Format lineSeperator, bool compress, NameValueBagObject valueBag)
        {
            _strFileName = strFileName;
            _encText = encText;
            _lineSeperator = lineSeperator;
            _compress = compress;
            _valueBag = valueBag;
        }

        public string FileName => _strFileName;

        public Encoding TextEncoding => _encText;

        public bool Compress => _compress;

        public TextWriter Output => _writerOut;

        /// <summary>
        /// Open the file for writing
        /// </summary>
		public virtual void OutputOpen()
        {
            if (_writerOut != null)
                return;

            // FileMode.Create truncates the target at once, so a failed write loses the earlier
            // contents. Deleting the file on failure leaves nothing behind.
            _streamFile = new FileStream(_strFileName,
                FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan);

            if (_compress)
            {
                // leaveOpen is true, so the close must dispose the compressed stream before the
                // file stream to get a complete GZip file.
                _streamCompressed = new GZipStream(_streamFile,
                    CompressionLevel.Optimal, true);
                _streamOut = _streamCompressed;
            }
            else
            {
                _streamOut = _streamFile;
            }

            _writerOut = new StreamWriter(_streamOut,
                _encText, BUFFER_SIZE, true);
            _writerOut.NewLine = LineBreak.FormatToString(_lineSeperator);
        }

        /// <summary>
        /// Close the file, dispose object
        /// </summary>
        /// <param name="bSucessful">Input the process was successful to flag the output as committed. Will roll back on false</param>
		public virtual void OutputClose(bool bSucessful)
        {
            // This close has no early return, so calling it again with false deletes the file that
            // was already written.
            if (_writerOut != null)
            {
                _writerOut.Dispose();
                _writerOut = null;
            }

            if (_streamCompressed != null)
            {
                _streamCompressed.Dispose();
                _streamCompressed = null;
            }

            if (_streamFile != null)
            {
                _streamFile.Dispose();
                _streamFile = null;
            }

            // Rollback is done by deletion. Errors are ignored, so closing never throws.
            if (!bSucessful)
            {
                try
                {
                    File.Delete(_strFileName);
                }
                catch (Exception)
                { }
            }
        }

        /// <summary>
        /// Write ASCII text not using the declared encoding. This is for perf reasons as
        /// chinese encoding is within 3% of unicode save times
        /// </summary>
        /// <param name="textOut">The text to output as ASCII</param>
        public void WriteASCII(string textOut)
        {
            if (_writerOut == null)
                return;

            // Flush the buffer before we start to use vanilla stream
            _writerOut.Flush();

            // Characters outside ASCII become '?'. The writer is flushed first so the encoded text
            // and the raw bytes stay in order.
            byte[] bytes = Encoding.ASCII.GetBytes(textOut);
            _streamOut.Write(bytes, 0, bytes.Length);
        }
    }
}
