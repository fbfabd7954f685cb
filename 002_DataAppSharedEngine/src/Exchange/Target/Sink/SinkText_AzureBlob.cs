/*
 * Writes text to an append blob in Azure Blob Storage through a StreamWriter. The writer uses the
 * configured encoding and line separator. OutputOpen creates the container if needed, gets the
 * blob client, opens a write stream and wraps it in the writer. OutputClose disposes the writer
 * and then the stream and releases the clients. A final close after a failed run deletes the blob.
 * The writer field marks whether the sink is open, so repeated opens and closes are ignored.
 */
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.WEBEngine.Helper;
using System;
using System.IO;
using System.Text;
using static WelmeLio.Core.Text.Extensions.LineBreak;

namespace DataApp.Shared.Engine.Exchange.Target.Sink
{
    public class SinkText_AzureBlob : ISinkText
    {
        private readonly string     _connectionString;
        private readonly string     _containerName;
        private readonly string     _strFileName;
        /// <summary>
        /// Both values are fixed at construction and reused on every open.
        /// </summary>
        private readonly Encoding   _encText;
        private readonly Format     _lineSeperator;

        private BlobContainerClient     _blobContainer;
        private Azure.Storage.Blobs.Specialized.AppendBlobClient   _blobClient;

        private Stream      _streamWrite;
        private TextWriter  _writerOut;

        static SinkText_AzureBlob()
        {
            // Runs once, before the type is first used.
            ConfigurationHelper.InitInternet();
        }

        public SinkText_AzureBlob(
                string  connectionString
            ,   string  containerName
            ,   string      strFileName
            ,   Encoding    encText
            ,   Format      lineSeperator
            )
        {
            _connectionString   = connectionString;
            _containerName      = containerName;
            _strFileName        = strFileName;
            _encText            = encText;
            _lineSeperator      = lineSeperator;
        }

        public Encoding TextEncoding { get { return _encText; } }
        public TextWriter Output { get { return _writerOut; } }

        public void OutputOpen(bool append)
        {
            if (_writerOut != null) return;

            _blobContainer  = new BlobContainerClient(_connectionString, _containerName);

            // Create the container if it does not exist
            if (!_blobContainer.Exists()) _blobContainer.Create();

            // Get our upload blob object
            _blobClient     = _blobContainer.GetAppendBlobClient(_strFileName);

            // Open for append or create/overwrite
            _streamWrite    = _blobClient.OpenWrite(!append);

            // No leaveOpen argument is given, so disposing this writer also disposes the blob
            // stream.
            _writerOut          = new StreamWriter(_streamWrite, _encText);
            // WriteLine calls emit the configured separator instead of the platform default.
            _writerOut.NewLine  = _lineSeperator.FormatToString();
        }

        public void OutputClose(bool finalClose, bool bSucessful)
        {
            if (_writerOut == null) return;

            _writerOut.Dispose();
            _writerOut      = null;

            // The writer dispose above has already flushed and closed this stream, so this second
            // dispose only clears the field.
            if (_streamWrite != null)
            {
                _streamWrite.Dispose();
                _streamWrite    = null;
            }

            // Clean up if we don't want this blob anymore
            if (finalClose && !bSucessful)
            {
                // Delete the blob, if it exists
                // Don't care if fails
                try { _blobContainer.DeleteBlobIfExists(_strFileName); } catch (Exception) { }
            }

            // The next OutputOpen rebuilds these clients from the stored connection string and
            // container name.
            _blobContainer  = null;
            _blobClient     = null;
        }
    }
}
