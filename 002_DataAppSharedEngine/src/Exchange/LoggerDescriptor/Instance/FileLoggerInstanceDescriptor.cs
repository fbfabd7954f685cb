/*
 * Per-file logger settings: a text encoding that defaults to UTF-8, an encoding-specific string
 * that defaults to empty, and a directory-creation flag that defaults to true.
 * FileLoggerDescriptor.CreateLogger reads this flag before opening the file.
 */
using DataApp.Shared.Engine.Exchange.LoggerDescriptor.Common;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.Exchange.LoggerDescriptor.Instance
{
    public class FileLoggerInstanceDescriptor : BaseLoggerInstanceDescriptor
    {
        private TextFileEncoding.EncodingSupported _fileEncoding = TextFileEncoding.EncodingSupported.Utf8;
        private string _encodingSpecific = string.Empty;
        /// <summary>
        /// Because this defaults to true, a new profile creates a missing log directory unless the
        /// flag is turned off.
        /// </summary>
        private bool _createDirectory = true;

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

        /// <summary>
        /// Should we create the directory if it does not exist
        /// </summary>
        public bool CreateDirectory
        {
            get { return _createDirectory; }
            set { _createDirectory = value; }
        }

        public FileLoggerInstanceDescriptor()
        {
            
        }
    }
}
