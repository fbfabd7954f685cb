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
    /// Bind to a file on the native operating system, writing through a temporary file
    /// </summary>
    public class WriterText_FileSafe : IWriterText
    {
        public const int BUFFER_SIZE = 64 * 1024;

        private readonly string _strFileName;
        private readonly Encoding _encText;
        private readonly LineBreak.Format _lineSeperator;
        private readonly bool _compress;
        private readonly NameValueBagObject _valueBag;
        private StreamWriter _writerOut;
        private FileStream _streamFile;
        private bool _originalExists = false;
        private string _strTempFileName;
        private FileStream _streamTemp;
        private Stream _streamCompressed;
        private Stream _streamOut;

        public WriterText_FileSafe(string strFileName, Encoding encText,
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

            // Make a temp file name
            _strTempFileName = MakeTempFileName();

            // _streamFile will be null if this is a new file
            if (File.Exists(_strFileName))
            {
                // Opening the original for exclusive write access locks it against other writers
                // until the close. The handle is never written to.
                _streamFile = new FileStream(_strFileName,
                    FileMode.Open, FileAccess.Write, FileShare.None, 1, FileOptions.SequentialScan);
                _originalExists = true;
            }

            _streamTemp = new FileStream(_strTempFileName,
                FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan);

            if (_compress)
            {
                // leaveOpen is true, so disposing the GZip stream writes its trailer but leaves
                // the temporary stream open for the later explicit dispose.
                _streamCompressed = new GZipStream(_streamTemp,
                    CompressionLevel.Optimal, true);
                _streamOut = _streamCompressed;
            }
            else
            {
                _streamOut = _streamTemp;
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
            // A second close, or a close without an open, does nothing.
            if (_writerOut == null)
                return;

            if (_writerOut != null)
            {
                _writerOut.Dispose();
                _writerOut = null;
            }

            // The compressed stream must be disposed before the temporary stream so the GZip
            // trailer reaches the file.
            if (_streamCompressed != null)
            {
                _streamCompressed.Dispose();
                _streamCompressed = null;
            }

            // The lock on the original must be released before it can be deleted and replaced.
            if (_streamFile != null)
            {
                _streamFile.Dispose();
                _streamFile = null;
            }

            if (_streamTemp != null)
            {
                _streamTemp.Dispose();
                _streamTemp = null;
            }

            // Move the file to the final destination
            // The 'ReplaceFile' method didnt work with
            // network based files
            bool bOriginalDeleted = false;
            try
            {
                if (bSucessful)
                {
                    if (_originalExists)
                    {
                        // Deleting and then moving is not atomic. If the move fails after the
                        // delete, neither file sits at the target name and the temporary file is
                        // kept as the only copy.
                        File.Delete(_strFileName);
                        bOriginalDeleted = true;
                    }
                    File.Move(_strTempFileName, _strFileName);
                }
            }
            catch
            {
                if (!bOriginalDeleted)
                {
                    try
                    {
                        File.Delete(_strTempFileName);
                    }
                    catch
                    {
                    }
                }
                throw;
            }

            if (!bSucessful)
            {
                try
                {
                    // Cleanup errors are ignored so that closing never throws because of the
                    // temporary file.
                    File.Delete(_strTempFileName);
                }
                catch
                {
                }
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

            // Characters outside ASCII become '?', so use this only for text known to be ASCII.
            byte[] bytes = System.Text.Encoding.ASCII.GetBytes(textOut);
            // Writes go to the compressed stream when compression is on, so the bytes are
            // compressed as well.
            _streamOut.Write(bytes, 0, bytes.Length);
        }

        /// <summary>
        /// Find a candiate temp file name
        /// </summary>
        private string MakeTempFileName()
        {
            // Tries names "name.001" upward. After 1000 tries it stops with the last candidate
            // even if that name already exists, and FileMode.Create then overwrites it.
            string tempName;
            int loop = 0;
            do
            {
                loop++;
                tempName = String.Format("{0}.{1:000}", _strFileName, loop);
            }
            while (File.Exists(tempName) && loop <= 1000);
            return tempName;
        }
    }
}
