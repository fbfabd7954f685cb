/*
 * Opens a named blob in an Azure Storage container as a read-only binary stream, created lazily
 * the first time Reader is read and kept until disposal. Open records the blob's name without
 * extension in the shared value bag and builds the container and blob clients from the connection
 * string. It then either returns the blob stream directly or wraps it in StreamReadCached, backed
 * by a temporary file. Dispose, Close and the finalizer all route through DisposeObject. The two
 * static helpers work on local gzip files and byte arrays and do not touch instance state.
 */
namespace DataApp.Shared.Engine.Exchange.Source.SourceReader
{
    using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
    using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
    using WelmeLio.Core.Text.TextFile.TextLineReader;
    using WelmeLio.Core.WEB.Shared;
    using WelmeLio.Core.WEBEngine.Helper;
    using System;
    using System.IO;
    using System.IO.Compression;
    using Azure.Storage.Blobs;
    using Azure.Storage.Blobs.Specialized;
    using DataApp.Shared.Engine.Exchange.Constant;

    public class ReaderBinary_AzureBlob : Interface.IBinaryReader
    {
        private bool _bDisposed;
        private readonly string _connectionString;
        private readonly string _containerName;
        private readonly string _strFileName;
        private readonly bool _cacheStream;
        private readonly NameValueBagObject _valueBag;
        private BlobContainerClient _blobContainer;
        private BlobClient _blobClient;
        private Stream _streamRead;
        private const int BUFFER_SIZE = 65536;

        public ReaderBinary_AzureBlob(string connectionString, string containerName, string strFileName, bool cacheStream, NameValueBagObject valueBag)
        {
            _connectionString = connectionString;
            _containerName = containerName;
            _strFileName = strFileName;
            _cacheStream = cacheStream;
            _valueBag = valueBag;
        }

        /// <summary>
        /// Runs once for the type, before the first instance is created or a static member is used,
        /// so ConfigurationHelper.InitInternet has been called before any blob client is built.
        /// </summary>
        static ReaderBinary_AzureBlob()
        {
            ConfigurationHelper.InitInternet();
        }

        public void Dispose()
        {
            DisposeObject(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Only the first call with bDisposing true disposes the stream; the finalizer passes false
        /// and leaves managed objects alone. The flag is set on every path, so later calls do
        /// nothing.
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
        ~ReaderBinary_AzureBlob()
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
                // Opens on first access only; later reads return the same stream without
                // contacting the blob again.
                _streamRead ??= Open();

                return _streamRead;
            }
        }

        private Stream Open()
        {
            // For a blob named "in/orders.csv" this stores "orders" under SourceName, overwriting
            // any earlier value in the shared bag.
            _valueBag[ValueCode.SourceName] = Path.GetFileNameWithoutExtension(_strFileName);
            _blobContainer = new BlobContainerClient(_connectionString, _containerName);
            _blobClient = _blobContainer.GetBlobClient(_strFileName);


            // Reads from offset 0 with a 64 KiB buffer, as set by BUFFER_SIZE.
            Stream streamBlob = _blobClient.OpenRead(0, BUFFER_SIZE);
            if (_cacheStream)
            {
                // Path.GetTempFileName creates an empty temporary file and returns its path, which
                // StreamReadCached receives along with the blob stream.
                return new StreamReadCached(streamBlob, Path.GetTempFileName());
            }
            else
            {
                return streamBlob;
            }
        }

        /// <summary>
        /// Decompress a file.
        /// </summary>
        /// <param name="fileToDecompress">
        /// File to decompress.
        /// </param>
        private static void Decompress(FileInfo fileToDecompress)
        {
            using FileStream originalFileStream = fileToDecompress.OpenRead();
            string currentFileName = fileToDecompress.FullName;
            // Strips the last extension: "C:\data\orders.csv.gz" becomes "C:\data\orders.csv".
            string newFileName = currentFileName.Remove(currentFileName.Length - fileToDecompress.Extension.Length);

            using FileStream decompressedFileStream = File.Create(newFileName);
            using GZipStream decompressionStream = new(originalFileStream, CompressionMode.Decompress);
            decompressionStream.CopyTo(decompressedFileStream);
            Console.WriteLine("Decompressed: {0}", fileToDecompress.Name);
        }

        public static bool IsGZipHeader(byte[] arr)
        {
            // Shorter arrays return false before any index is read; otherwise the first two bytes
            // are compared with the two-byte signature that starts a gzip stream.
            return arr.Length >= 2 && arr[0] == 31 && arr[1] == 139;
        }

    }
}
