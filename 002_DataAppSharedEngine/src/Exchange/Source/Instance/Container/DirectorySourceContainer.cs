/*
 * Locates source files under a local directory root. MakeFullLocation joins the root, the
 * descriptor's Location and its Name, and the two factories open that path with a binary or a text
 * file reader.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.SourceReader;

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;
using System.IO;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container {
    public class DirectorySourceContainer : BaseSourceContainerDescriptor, ISourceContainerDescriptorStream {
        public DirectorySourceContainer() {
        }
        public string Location {
            set { _strLocation = value; }
            get { return _strLocation; }
        }
        private string _strLocation;
        public override string MakeFullLocation(ISourceDescriptor sourceDescriptor) {
            // Example: root "data", Location "in" and Name "a.csv" give data\in\a.csv on Windows.
            // Path.Combine throws if any part is null and drops earlier parts when a later one is
            // rooted.
            return Path.Combine(Path.Combine(_strLocation, sourceDescriptor.Location), sourceDescriptor.Name);
        }
        /// <summary>
        /// cacheStream is not passed to the file reader.
        /// </summary>
        public IBinaryReader CreateReader(ISourceDescriptor sourceDescriptor, bool cacheStream, NameValueBagObject valueBag) {
            return new ReaderBinary_File(this.MakeFullLocation(sourceDescriptor), valueBag);
        }
        public ITextReader CreateReaderText(ISourceDescriptor sourceDescriptor, NameValueBagObject valueBag) {
            return new ReaderText_File(this.MakeFullLocation(sourceDescriptor), valueBag);
        }
    }
}
