using System;
using System.IO;
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.WEB.Common.MIMETypes;

namespace DataApp.Shared.Engine.ExchangeEdit.Container.Reader
{
    /// <summary>
    /// Reads from an in-memory text buffer
    /// </summary>
	public class ReaderText_Buffer : IReaderText
    {
        /// <summary>
        /// Reads from a string, so there is no stream ownership and no encoding detection. The
        /// document encoding is always null.
        /// </summary>
        private bool _bDisposed = false;

        private readonly string _strSource;
        private readonly Encoding _encodingDocument;
        private StringReader _textReader;

        private MIMEType _contentType = new MIMEType(FileDisposition.Text, "csv");

        public ReaderText_Buffer(string strSource)
        {
            _strSource = strSource;
        }

        /// <summary>
        /// Free/release unmanaged resources
        /// </summary>
        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Dispose of the contents
        /// </summary>
        /// <param name="bDisposing"></param>
        protected virtual void DisposeObject(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // Get rid of managed resources
                    if (_textReader != null)
                    {
                        _textReader.Dispose();
                        _textReader = null;
                    }
                }
            }
            _bDisposed = true;
        }


        /// <summary>
        /// Used to check live object exists, before issuing command
        /// - should be private to the class, but can be changed to 'protected' to be
        ///   used in derived classes.
        /// </summary>
        protected bool Disposed { get { return _bDisposed; } }

        /// <summary>
        /// Used to check live object exists, before issuing command
        /// - should be private to the class, but can be changed to 'protected' to be
        ///   used in derived classes.
        /// </summary>
        protected void _CheckDisposed()
        {
            if (_bDisposed)
            {
                throw new ObjectDisposedException(GetType().FullName);
            }
        }

        ~ReaderText_Buffer()
        {
            DisposeObject(false);
        }

        public bool? Compressed => false;

        public TextReader Reader => _textReader;

        public MIMEType ContentType => _contentType;

        /// <summary>
        /// Get the encoding selected by the previous query
        /// </summary>
        public Encoding EncodingDocument => _encodingDocument;

        /// <summary>
        /// Get the encoding written at the start of the document, usually XML
        /// </summary>
        public string EncodingHeader => null;

        /// <summary>
        /// Size counts characters, not bytes, and a null source throws here.
        /// </summary>
        public long? Size => _strSource.Length;

        public long? Position => 0;

        /// <summary>
        /// Open the buffer for read operations
        /// </summary>
        /// <param name="postOpenProcess">
        /// Perform your own parsing on a separate reader before the main reader is created
        /// </param>
        public void Open(Action<TextReader> postOpenProcess = null)
        {
            if (_textReader != null)
                return;

            if (postOpenProcess != null)
            {
                // Gives the analysis its own reader so the main reader starts at the beginning.
                using (StringReader streamAnalyse = new StringReader(_strSource))
                {
                    postOpenProcess(streamAnalyse);
                }
            }

            // A null source would throw here, in the StringReader constructor.
            _textReader = new StringReader(_strSource);
        }

        /// <summary>
        /// Close the reader
        /// </summary>
        public void Close()
        {
            Dispose();
        }
    }
}
