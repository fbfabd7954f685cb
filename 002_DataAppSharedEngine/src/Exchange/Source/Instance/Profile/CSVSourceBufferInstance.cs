/*
 * Parsing settings for CSV held in a string: a delimiter set and a header flag that defaults to
 * true.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    public class CSVSourceBufferInstance : BaseSourceInstanceDescriptor {
        private DelimeterSet _tokenSet;
        public CSVSourceBufferInstance() { }
        /// <summary>
        /// On first read, or after null is assigned, the getter creates and caches the default CSV
        /// delimiter set, so a null field never reaches callers.
        /// </summary>
        public DelimeterSet Tokens {
            get {
                if (_tokenSet == null) {
                    _tokenSet = DelimeterSet.CreateCSV();
                }
                return _tokenSet;
            }
            set { _tokenSet = value; }
        }
        public bool HasHeader {
            get { return _bHasHeader; }
            set { _bHasHeader = value; }
        }
        private bool _bHasHeader = true;
    }
}
