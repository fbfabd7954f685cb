/*
 * Container for text fetched over HTTP: the descriptor's Name is used unchanged as the URL, so
 * neither this Location property nor the descriptor's Location affects the address. Only text
 * reading is offered; asking for a binary reader throws NotSupportedException.
 */
using System;

using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Source.SourceReader;

using WelmeLio.Core.Text.Serialisation.Collections.ValueBag;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Container {
    public class HTMLSourceContainer : BaseSourceContainerDescriptor, ISourceContainerDescriptorStream {
        public HTMLSourceContainer() { }
        public string Location {
            set { _strLocation = value; }
            get { return _strLocation; }
        }
        private string _strLocation;
        public override string MakeFullLocation(ISourceDescriptor sourceDescriptor) {
            return sourceDescriptor.Name;
        }
        public IBinaryReader CreateReader(ISourceDescriptor sourceDescriptor, bool cacheStream, NameValueBagObject valueBag) {
            throw new NotSupportedException();
        }
        public ITextReader CreateReaderText(ISourceDescriptor sourceDescriptor, NameValueBagObject valueBag) {
            // The URL string goes to ReaderText_Http, which sends no request until its Reader is
            // first read.
            return new ReaderText_Http(this.MakeFullLocation(sourceDescriptor), valueBag);
        }
    }
}
