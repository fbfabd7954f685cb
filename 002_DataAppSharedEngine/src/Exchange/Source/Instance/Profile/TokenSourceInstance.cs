/*
 * Settings for a token-delimited text source: an optional encoding, a TokenSet, and a header flag
 * that defaults to true.
 */
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Common;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    public class TokenSourceInstance : BaseSourceInstanceDescriptor {
        private TextFileEncoding.EncodingSupported? _fileEncoding;
        private TokenSet _tokenSet;
        public TokenSourceInstance() { }
        public TextFileEncoding.EncodingSupported? Encoding {
            get { return _fileEncoding; }
            set { _fileEncoding = value; }
        }
        /// <summary>
        /// On first read, or after null is assigned, the getter creates and caches
        /// TokenSet.CreateCSV(), so callers always get a set unless CreateCSV itself returns null.
        /// </summary>
        public TokenSet Tokens {
            get {
                if (_tokenSet == null) {
                    _tokenSet = TokenSet.CreateCSV();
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
