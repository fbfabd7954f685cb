/*
 * Settings for JSON file targets, covering encoding, line breaks, folder creation and two JSON
 * layout flags. The three encoding settings match the inputs that CreateEncoding in
 * TargetExtensions works through.
 */
using System;
using System.ComponentModel;
using System.Text;

using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    public class JSONTargetInstanceDescriptor : Common.BaseTargetInstanceDescriptor, Interface.ITargetInstanceDescriptorFile
    {
        /// <summary>
        /// True by default, so a source encoding, when one is supplied, takes priority over
        /// Encoding and EncodingSpecific.
        /// </summary>
        private bool _useSourceEncoding = true;
        /// <summary>
        /// UTF-8 unless changed. Choosing Specified makes EncodingSpecific the deciding value, with
        /// UTF-8 used if that name is blank or unknown.
        /// </summary>
        private TextFileEncoding.EncodingSupported _fileEncoding = TextFileEncoding.EncodingSupported.UTF8;
        /// <summary>
        /// Starts empty and is read only in Specified mode, so an empty value there ends in UTF-8.
        /// </summary>
        private String _encodingSpecific = String.Empty;
        /// <summary>
        /// Starts at the default value of Format until set.
        /// </summary>
        private Format _lineSeperator;
        /// <summary>
        /// False by default.
        /// </summary>
        private Boolean _appendExtraLine;
        /// <summary>
        /// Defaults to true, while the other flags in this class start false.
        /// </summary>
        private Boolean _createDirectory = true;
        /// <summary>
        /// Both layout flags start false and are only stored here; their effect depends on the JSON
        /// writer.
        /// </summary>
        private Boolean _createRootObject;
        private Boolean _compactFormat;

        /// <summary>
        /// Category and Description only group and label the settings for property editors; they do
        /// not change behaviour.
        /// </summary>
        [Category("Encoding"), Description("Use the encoding of the target if possible")]
        public bool UseSourceEncoding { get { return _useSourceEncoding; } set { _useSourceEncoding = value; } }

        [Category("Encoding"), Description("The specific formatting encoding page, option Specified")]
        public TextFileEncoding.EncodingSupported Encoding { get { return _fileEncoding; } set { _fileEncoding = value; } }

        [Category("Encoding"), Description("The specific formatting encoding, option Specified")]
        public string EncodingSpecific { get { return _encodingSpecific; } set { _encodingSpecific = value; } }

        [Category("Text"), Description("The number line brerak seperator between lines")]
        public Format LineSeperator { get { return _lineSeperator; } set { _lineSeperator = value; } }

        [Category("Text"), Description("Append extra line brerak at end of file")]
        public bool AppendExtraLine { get { return _appendExtraLine; } set { _appendExtraLine = value; } }

        [Category("Serialisation"), Description("Create directory if missing otherwise throw error")]
        public bool CreateDirectory { get { return _createDirectory; } set { _createDirectory = value; } }

        [Category("Serialisation"), Description("Create root object in JSON format")]
        public bool CreateRootObject { get { return _createRootObject; } set { _createRootObject = value; } }

        [Category("Serialisation"), Description("Create JSON using compact format removing whitespace")]
        public bool CompactFormat { get { return _compactFormat; } set { _compactFormat = value; } }

    }
}
