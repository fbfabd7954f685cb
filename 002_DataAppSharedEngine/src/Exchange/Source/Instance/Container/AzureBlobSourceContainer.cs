/*
 * Locates source files inside an Azure blob container, using a connection string, a container name
 * and a directory path. MakeFullLocation joins the directory, the descriptor's Location and its
 * Name into one blob path. Both reader factories pass that path, together with the connection
 * string and container name, to a new binary or text blob reader.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.SourceReader;

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container {
    public class AzureBlobSourceContainer : BaseSourceContainerDescriptor, ISourceContainerDescriptorStream {
        public AzureBlobSourceContainer() {
        }
        public string ConnectionString {
            get { return _connectionString; }
            set { _connectionString = value; }
        }
        public string ContainerName {
            get { return _containerName; }
            set { _containerName = value; }
        }
        public string DirectoryPath {
            get { return _directoryPath; }
            set { _directoryPath = value; }
        }
        private string _connectionString;
        private string _containerName;
        private string _directoryPath;
        /// <summary>
        /// Path.Combine throws on null, so DirectoryPath and both descriptor parts must be set.
        /// Example: "in", "daily" and "a.csv" give in\daily\a.csv on Windows. A rooted later part
        /// discards the earlier parts.
        /// </summary>
        public override string MakeFullLocation(ISourceDescriptor sourceDescriptor) {
            return Path.Combine(Path.Combine(_directoryPath, sourceDescriptor.Location), sourceDescriptor.Name);
        }
        /// <summary>
        /// cacheStream is passed on to the blob reader; the directory container's file reader takes
        /// no such flag.
        /// </summary>
        public IBinaryReader CreateReader(ISourceDescriptor sourceDescriptor, bool cacheStream, NameValueBagObject valueBag) {
            return new ReaderBinary_AzureBlob(_connectionString, _containerName, this.MakeFullLocation(sourceDescriptor), cacheStream, valueBag);
        }
        public ITextReader CreateReaderText(ISourceDescriptor sourceDescriptor, NameValueBagObject valueBag) {
            return new ReaderText_AzureBlob(_connectionString, _containerName, this.MakeFullLocation(sourceDescriptor), valueBag);
        }
    }
}
