/*
 * Serves an in-memory string as a text source through the same lazy Reader and dispose pattern as
 * the file and blob readers, wrapping the string in a StringReader on first access.
 */
namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
    using System;
    using System.Text;

    public class ReaderText_Buffer : Interface.ITextReader
    {
        private bool _bDisposed;
        private readonly string _strSource;
        /// <summary>
        /// Readonly and never assigned, so EncodingDocument returns null for this reader.
        /// </summary>
        private readonly Encoding _encodingDocument;
        private System.IO.TextReader _textReader;

        public ReaderText_Buffer(string strSource)
        {
            _strSource = strSource;
        }

        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// After disposal _textReader is null, and the disposed flag is set even when the call
        /// comes from the finalizer.
        /// </summary>
        protected virtual void DisposeObject(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    if (_textReader != null)
                    {
                        _textReader.Dispose();
                        _textReader = null;
                    }
                }
            }
            _bDisposed = true;
        }


        protected bool Disposed => _bDisposed;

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

        public void Close()
        {
            Dispose();
        }

        public System.IO.TextReader Reader
        {
            get
            {
                // Created on first access; a null source string makes the StringReader constructor
                // throw ArgumentNullException here.
                _textReader ??= Open();

                return _textReader;
            }
        }
        public Encoding EncodingDocument => _encodingDocument;

        private System.IO.TextReader Open()
        {
            return new System.IO.StringReader(_strSource);
        }
    }
}
