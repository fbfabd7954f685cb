/*
 * Settings for reading a table from an HTML page: an optional encoding, an optional element index,
 * an attribute name and value, and a header flag that defaults to true. Every property only stores
 * its value; nothing here checks or combines them.
 */
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Common;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    public class HTMLSourceInstance : BaseSourceInstanceDescriptor {
        private TextFileEncoding.EncodingSupported? _fileEncoding;
        /// <summary>
        /// Nullable, so an unset index stays distinct from index 0.
        /// </summary>
        private int? _elementIndex;
        private string _attributeName;
        private string _attributeValue;
        public HTMLSourceInstance() { }
        public TextFileEncoding.EncodingSupported? Encoding {
            get { return _fileEncoding; }
            set { _fileEncoding = value; }
        }
        public int? ElementIndex {
            get { return _elementIndex; }
            set { _elementIndex = value; }
        }
        public string AttributeName {
            get { return _attributeName; }
            set { _attributeName = value; }
        }
        public string AttributeValue {
            get { return _attributeValue; }
            set { _attributeValue = value; }
        }
        public bool HasHeader {
            get { return _bHasHeader; }
            set { _bHasHeader = value; }
        }
        private bool _bHasHeader = true;
    }
}
