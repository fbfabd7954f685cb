/*
 * Settings for a JSON source: an optional encoding, a container path and an element name, each
 * stored as given and null until assigned.
 */
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Common;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    public class JSONSourceInstance : BaseSourceInstanceDescriptor {
        private TextFileEncoding.EncodingSupported? _fileEncoding;
        /// <summary>
        /// Stored without parsing or validation.
        /// </summary>
        private string _containerPath;
        private string _elementName;
        public JSONSourceInstance() { }
        public TextFileEncoding.EncodingSupported? Encoding {
            get { return _fileEncoding; }
            set { _fileEncoding = value; }
        }
        public string ContainerPath {
            get { return _containerPath; }
            set { _containerPath = value; }
        }
        public string ElementName {
            get { return _elementName; }
            set { _elementName = value; }
        }
    }
}
