/*
 * Settings for XML file targets: encoding, line breaks, folder creation, element labels for the
 * table and records, and a flag that asks for fields as attributes. The encoding settings match
 * the inputs CreateEncoding in TargetExtensions reads.
 */
using System;
using System.ComponentModel;
using System.Text;

using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    public class XMLTargetInstanceDescriptor : Common.BaseTargetInstanceDescriptor, Interface.ITargetInstanceDescriptorFile
    {
        /// <summary>
        /// True by default, so a supplied source encoding takes priority.
        /// </summary>
        private bool _useSourceEncoding = true;
        /// <summary>
        /// UTF-8 unless changed. Specified hands the choice to EncodingSpecific, and a blank or
        /// unknown name there ends as UTF-8.
        /// </summary>
        private TextFileEncoding.EncodingSupported _fileEncoding = TextFileEncoding.EncodingSupported.UTF8;
        /// <summary>
        /// Starts empty and is read only in Specified mode.
        /// </summary>
        private String _encodingSpecific = String.Empty;
        /// <summary>
        /// Starts at the default value of Format.
        /// </summary>
        private Format _lineSeperator;
        /// <summary>
        /// False by default.
        /// </summary>
        private Boolean _appendExtraLine;
        /// <summary>
        /// Defaults to true, unlike FieldsAsAttributes, which starts false.
        /// </summary>
        private Boolean _createDirectory = true;
        /// <summary>
        /// Both labels start as empty strings, not null.
        /// </summary>
        private String _tableName = String.Empty;
        private String _recordName = String.Empty;
        /// <summary>
        /// False by default, so fields are not requested as attributes unless this is set.
        /// </summary>
        private Boolean _fieldsAsAttributes;

        [Category("Encoding"), Description("Use the encoding of the target if possible")]
        public bool UseSourceEncoding { get { return _useSourceEncoding; } set { _useSourceEncoding = value; } }

        /// <summary>
        /// Its Description omits the "option Specified" note that the other encoding properties
        /// carry.
        /// </summary>
        [Category("Encoding"), Description("The specific formatting encoding page")]
        public TextFileEncoding.EncodingSupported Encoding { get { return _fileEncoding; } set { _fileEncoding = value; } }

        [Category("Encoding"), Description("The specific formatting encoding, option Specified")]
        public string EncodingSpecific { get { return _encodingSpecific; } set { _encodingSpecific = value; } }

        [Category("Text"), Description("The number line brerak seperator between lines")]
        public Format LineSeperator { get { return _lineSeperator; } set { _lineSeperator = value; } }

        [Category("Text"), Description("Append extra line brerak at end of file")]
        public bool AppendExtraLine { get { return _appendExtraLine; } set { _appendExtraLine = value; } }

        [Category("Serialisation"), Description("Create directory if missing otherwise throw error")]
        public bool CreateDirectory { get { return _createDirectory; } set { _createDirectory = value; } }

        [Category("XML"), Description("The lable created for table")]
        public string TableName { get { return _tableName; } set { _tableName = value; } }

        [Category("XML"), Description("The lable created for record")]
        public string RecordName { get { return _recordName; } set { _recordName = value; } }

        /// <summary>
        /// The Description says attributes are used only where field names are valid; that check is
        /// left to the XML writer.
        /// </summary>
        [Category("XML"), Description("If possbile, if fields are valid names create fields, otherwise record")]
        public bool FieldsAsAttributes { get { return _fieldsAsAttributes; } set { _fieldsAsAttributes = value; } }
    }
}
