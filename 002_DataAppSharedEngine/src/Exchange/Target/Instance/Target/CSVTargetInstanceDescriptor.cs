/*
 * Holds the settings for writing a CSV target: the text encoding choice, the line and cell
 * separators, the delimiter tokens, flags for quoting and skipped lines, and whether to create the
 * output directory. Almost every property is a plain read/write wrapper over a field with a fixed
 * default, so this class performs no validation. The exception is Tokens, which builds a standard
 * CSV delimiter set the first time it is read.
 */
namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    using System.Text;
    using DataApp.Shared.Engine.Exchange.Target.Common;
    using DataApp.Shared.Engine.Exchange.Target.Interface;
    using WelmeLio.Core.Text.Extensions;
    using WelmeLio.Core.Text.TextFile;
    using WelmeLio.Core.TextTable.Shared;

    public class CSVTargetInstanceDescriptor : BaseTargetInstanceDescriptor, ITargetInstanceDescriptorFile
    {
        #region Encoding

        /// <summary>
        /// Starts as "use the source encoding", with _Unicode and an empty specific name as
        /// fallbacks; nothing here links the three, so whoever reads them decides which one
        /// applies.
        /// </summary>
        private bool _useSourceEncoding = true;
        private TextFileEncoding.EncodingSupported _fileEncoding = TextFileEncoding.EncodingSupported._Unicode;
        private string _encodingSpecific = string.Empty;

        public bool UseSourceEncoding
        {
            get { return _useSourceEncoding; }
            set { _useSourceEncoding = value; }
        }

        public TextFileEncoding.EncodingSupported Encoding
        {
            get { return _fileEncoding; }
            set { _fileEncoding = value; }
        }

        public string EncodingSpecific
        {
            get { return _encodingSpecific; }
            set { _encodingSpecific = value; }
        }

        #endregion

        #region Output Configuration

        /// <summary>
        /// The separator fields have no initializer, so they start at the enum's zero value until
        /// assigned.
        /// </summary>
        private LineBreak.Format _lineSeperator;
        private bool _appendExtraLine;

        private LineBreak.Format _cellSeperator;
        private DelimeterSet _tokenSet;

        private bool _keepSkippedLines;
        private bool _alwaysSurround;

        public LineBreak.Format LineSeperator
        {
            get { return _lineSeperator; }
            set { _lineSeperator = value; }
        }

        public bool AppendExtraLine
        {
            get { return _appendExtraLine; }
            set { _appendExtraLine = value; }
        }

        public LineBreak.Format CellSeperator
        {
            get { return _cellSeperator; }
            set { _cellSeperator = value; }
        }

        public DelimeterSet Tokens
        {
            get
            {
                // A null set here, including one assigned through the setter, is replaced by a
                // fresh CSV set and cached, so setting null restores the default on the next read.
                if (_tokenSet == null)
                    _tokenSet = DelimeterSet.CreateCSV();

                return _tokenSet;
            }
            set { _tokenSet = value; }
        }

        public bool KeepSkippedLines
        {
            get { return _keepSkippedLines; }
            set { _keepSkippedLines = value; }
        }

        public bool AlwaysSurround
        {
            get { return _alwaysSurround; }
            set { _alwaysSurround = value; }
        }

        #endregion

        #region Other Configuration

        public bool CreateDirectory
        {
            get { return _createDirectory; }
            set { _createDirectory = value; }
        }
        /// <summary>
        /// Directory creation defaults to on; the field initializer runs at construction even
        /// though it is declared below the property.
        /// </summary>
        private bool _createDirectory = true;

        #endregion
    }
}
