/*
 * Opens a local file as a read-only binary stream, lazily on the first read of Reader, and records
 * the file's name without extension in the shared value bag when it does. The stream is kept until
 * Dispose or Close, which release it through DisposeObject.
 */
namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
    using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
    using WelmeLio.Core.Text.TextFile.TextLineReader;
    using WelmeLio.Core.WEB.Shared;
    using System;
    using System.IO;
    using DataApp.Shared.Engine.Exchange.Constant;

    public class ReaderBinary_File : Interface.IBinaryReader
    {
        private bool _bDisposed;
        private readonly string _strFileName;
        private readonly NameValueBagObject _valueBag;
        private Stream _streamRead;
        private const int BUFFER_SIZE = 65536;

        public ReaderBinary_File(string strFileName, NameValueBagObject valueBag)
        {
            _strFileName = strFileName;
            _valueBag = valueBag;
        }

        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// The finalizer calls this with false, so the FileStream is only closed by an explicit
        /// Dispose or Close.
        /// </summary>
        protected virtual void DisposeObject(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    if (_streamRead != null)
                    {
                        _streamRead.Dispose();
                        _streamRead = null;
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
        ~ReaderBinary_File()
        {
            DisposeObject(false);
        }

        public void Close()
        {
            Dispose();
        }

        public Stream Reader
        {
            get
            {
                // The file is opened on first access, so a missing file surfaces here as the
                // FileStream constructor's exception.
                _streamRead ??= Open();

                return _streamRead;
            }
        }

        private Stream Open()
        {
            _valueBag[ValueCode.SourceName] = Path.GetFileNameWithoutExtension(_strFileName);
            // FileShare.Read lets other readers open the file at the same time but blocks writers;
            // the 64 KiB buffer comes from BUFFER_SIZE.
            return new FileStream(_strFileName, FileMode.Open, FileAccess.Read, FileShare.Read, BUFFER_SIZE);
        }
    }
}
