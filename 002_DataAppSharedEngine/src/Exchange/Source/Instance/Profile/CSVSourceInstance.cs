/*
 * Parsing settings for a CSV file: an optional encoding, a delimiter set, a count of lines to
 * skip, a header flag, and a maximum cell size. The fields are plain storage with no validation,
 * so negative or zero counts are kept as given.
 */
using System.Text;
using DataApp.Shared.Engine.Exchange.Source.Common;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Exchange.Source.Instance.Profile {
    public class CSVSourceInstance : BaseSourceInstanceDescriptor {
        private TextFileEncoding.EncodingSupported? _fileEncoding;
        private DelimeterSet _tokenSet;
        /// <summary>
        /// Starts at 0 unless assigned.
        /// </summary>
        private int _linesToSkip;
        public CSVSourceInstance() { }
        public TextFileEncoding.EncodingSupported? Encoding {
            get { return _fileEncoding; }
            set { _fileEncoding = value; }
        }
        /// <summary>
        /// On first read, or after null is assigned, the getter creates and caches the default CSV
        /// delimiter set, so callers never see null here.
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
        public int LinesToSkip {
            get { return _linesToSkip; }
            set { _linesToSkip = value; }
        }
        public bool HasHeader {
            get { return _bHasHeader; }
            set { _bHasHeader = value; }
        }
        public int MaxCellSize {
            get { return _maxCellSize; }
            set { _maxCellSize = value; }
        }
        private bool _bHasHeader    = true;
        /// <summary>
        /// The default is 1024 * 1024 = 1,048,576.
        /// </summary>
        private int _maxCellSize    = 1024 * 1024;   // 1 MB
    }
}
