/*
 * Opens a blob in an Azure Storage container as text, lazily on the first read of Reader. Open
 * streams the blob and wraps it in StreamRollback. It takes the encoding from the value bag's
 * RequiredEncoding entry or, when that is absent, detects it from the leading bytes. The stream is
 * then rolled back and handed to a StreamReader with that encoding. EncodingDocument holds the
 * chosen encoding once Reader has been read and is null before that.
 */
namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
    using WelmeLio.Core.Text.TextFile;
    using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
    using WelmeLio.Core.WEB.Shared;
    using WelmeLio.Core.WEBEngine.Helper;
    using System;
    using System.IO;
    using System.Text;
    using Azure.Storage.Blobs;
    using Azure.Storage.Blobs.Specialized;
    using DataApp.Shared.Engine.Exchange.Constant;

    public class ReaderText_AzureBlob : Interface.ITextReader
    {
        private bool _bDisposed;
        private readonly string _connectionString;
        private readonly string _containerName;
        private readonly string _strFileName;
        private readonly NameValueBagObject _valueBag;
        private BlobContainerClient _blobContainer;
        private BlobClient _blobClient;
        private Encoding _encodingDocument;
        private Stream _streamRead;
        private StreamRollback _streamRollback;
        private TextReader _textReader;
        private const int BUFFER_SIZE = 65536;

        public ReaderText_AzureBlob(string connectionString, string containerName, string strFileName, NameValueBagObject valueBag)
        {
            _connectionString = connectionString;
            _containerName = containerName;
            _strFileName = strFileName;
            _valueBag = valueBag;
        }

        /// <summary>
        /// Runs once for the type before first use, so InitInternet has been called before any blob
        /// client is built.
        /// </summary>
        static ReaderText_AzureBlob()
        {
            ConfigurationHelper.InitInternet();
        }

        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void DisposeObject(bool bDisposing)
        {
            if (!_bDisposed)
            {
                if (bDisposing)
                {
                    // _streamRead is only cleared here, not disposed on its own; it is the stream
                    // that _streamRollback was built on.
                    if (_streamRollback != null)
                    {
                        _streamRollback.Dispose();
                        _streamRollback = null;
                        _streamRead = null;
                    }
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
        ~ReaderText_AzureBlob()
        {
            DisposeObject(false);
        }

        public void Close()
        {
            Dispose();
        }

        public TextReader Reader
        {
            get
            {
                // Reading Reader is what runs Open and sets EncodingDocument, so callers must read
                // Reader before EncodingDocument.
                _textReader ??= Open();

                return _textReader;
            }
        }
        public Encoding EncodingDocument => _encodingDocument;

        private TextReader Open()
        {
            int nBOP = 0;
            _valueBag[ValueCode.SourceName] = Path.GetFileNameWithoutExtension(_strFileName);

            _blobContainer = new BlobContainerClient(_connectionString, _containerName);
            _blobClient = _blobContainer.GetBlobClient(_strFileName);
            _streamRead = _blobClient.OpenRead(0, BUFFER_SIZE);

            _streamRollback = new StreamRollback(_streamRead);

            // A value placed in the bag before Reader is first read skips detection, and nBOP then
            // stays 0.
            EncodingSupported? encoding = _valueBag.GetValue<EncodingSupported?>(ValueCode.RequiredEncoding);

            if (!encoding.HasValue)
            {
                // Detection reads through _streamRollback and reports through nBOP the count that
                // is passed to Rollback below.
                encoding = TextFileEncoding.DetectFileEncoding(_streamRollback, EncodingSupported.Unknown, out nBOP);
            }

            _encodingDocument = TextFileEncoding.CreateEncoding(encoding, true);
            // Rollback runs on both paths, with 0 when the encoding came from the bag, before the
            // StreamReader takes over the stream.
            _streamRollback.Rollback(nBOP);
            return new StreamReader(_streamRollback, _encodingDocument);
        }
    }
}
