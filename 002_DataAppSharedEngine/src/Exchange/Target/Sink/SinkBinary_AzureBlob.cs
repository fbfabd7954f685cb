/*
 * Writes raw bytes to an append blob in Azure Blob Storage, creating the container if it does not
 * exist. The sink is reusable: OutputOpen builds the container and blob clients and opens a write
 * stream, callers write through Output, and OutputClose disposes the stream and drops the clients.
 * A final close after a failed run deletes the blob, so a failed run leaves no partial output.
 */
using Azure.Storage.Blobs;
using Azure.Storage.Blobs.Specialized;
using DataApp.Shared.Engine.Exchange.Target.Interface;
using WelmeLio.Core.WEBEngine.Helper;
using System;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Target.Sink
{
    public class SinkBinary_AzureBlob : ISinkBinary
    {
        private readonly string _connectionString;
        private readonly string _containerName;
        private readonly string _strFileName;

        private BlobContainerClient _blobContainer;
        private Azure.Storage.Blobs.Specialized.AppendBlobClient _blobClient;

        private Stream _streamOut;

        /// <summary>
        /// Runs once per process before the first instance is created or the type is used.
        /// </summary>
        static SinkBinary_AzureBlob()
        {
            ConfigurationHelper.InitInternet();
        }

        public SinkBinary_AzureBlob(
                string  connectionString
            ,   string  containerName
            ,   string  strFileName
            )
        {
            _connectionString   = connectionString;
            _containerName      = containerName;
            _strFileName        = strFileName;
        }

        public string FileName { get { return _strFileName; } }
        public Stream Output { get { return _streamOut; } }

        public void OutputOpen(bool append)
        {
            // A second open while a stream is live is ignored, and the append flag passed to it
            // has no effect.
            if (_streamOut != null) return;

            _blobContainer  = new BlobContainerClient(_connectionString, _containerName);

            // Create the container if it does not exist
            if (!_blobContainer.Exists()) _blobContainer.Create();

            // Get our upload blob object
            _blobClient     = _blobContainer.GetAppendBlobClient(_strFileName);

            // Open for append or create/overwrite
            _streamOut      = _blobClient.OpenWrite(!append);
        }

        public void OutputClose(bool finalClose, bool bSucessful)
        {
            // Closing an already closed sink does nothing, so no delete is attempted either.
            if (_streamOut == null) return;

            _streamOut.Dispose();
            _streamOut      = null;

            // Clean up if we don't want this blob anymore
            if (finalClose && !bSucessful)
            {
                // Delete the blob, if it exists
                // Don't care if fails
                try { _blobContainer.DeleteBlobIfExists(_strFileName); } catch (Exception) { }
            }

            // Dropping the clients makes the next OutputOpen rebuild them and check the container
            // again.
            _blobContainer  = null;
            _blobClient     = null;
        }
    }
}
