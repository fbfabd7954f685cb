/*
 * Holds the settings for writing an HTML target: the text encoding choice, the line separator,
 * whether to append an extra line, and whether to create the output directory. Every property is a
 * plain read/write wrapper over a field, with no validation or derived values. Unlike the CSV
 * descriptor, it has no cell separator or token settings.
 */
namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    using System.Text;
    using DataApp.Shared.Engine.Exchange.Target.Common;
    using DataApp.Shared.Engine.Exchange.Target.Interface;
    using WelmeLio.Core.Text.Extensions;
    using WelmeLio.Core.Text.TextFile;

    public class HTMLTargetInstanceDescriptor : BaseTargetInstanceDescriptor, ITargetInstanceDescriptorFile
    {
        #region Encoding

        /// <summary>
        /// Defaults to the source encoding, with _Unicode and an empty specific name kept as
        /// alternatives; this class does not choose between them.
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
        /// Neither output field has an initializer, so the separator starts at the enum's zero
        /// value and the extra-line flag starts off.
        /// </summary>
        private LineBreak.Format _lineSeperator;
        private bool _appendExtraLine;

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

        #endregion

        #region Other Configuration

        public bool CreateDirectory
        {
            get { return _createDirectory; }
            set { _createDirectory = value; }
        }
        /// <summary>
        /// Defaults to true even though it is declared after the property that uses it.
        /// </summary>
        private bool _createDirectory = true;

        #endregion
    }
}
