/*
 * Settings for token-delimited file targets: encoding, line breaks, folder creation and the token
 * set that shapes each line. The encoding settings match the inputs CreateEncoding in
 * TargetExtensions reads.
 */
using System;
using System.ComponentModel;
using System.Text;

using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.TextFile;

using WelmeLio.Core.TextTable.Shared;


namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    public class TokenTargetInstanceDescriptor : Common.BaseTargetInstanceDescriptor, Interface.ITargetInstanceDescriptorFile
    {
        /// <summary>
        /// True by default, letting a supplied source encoding win over Encoding and
        /// EncodingSpecific.
        /// </summary>
        private bool _useSourceEncoding = true;
        /// <summary>
        /// UTF-8 unless changed. In Specified mode the name below is used, with UTF-8 if that name
        /// fails.
        /// </summary>
        private TextFileEncoding.EncodingSupported _fileEncoding = TextFileEncoding.EncodingSupported.UTF8;
        private String _encodingSpecific = String.Empty;
        /// <summary>
        /// The line-break format starts at the enum's default, and AppendExtraLine starts false.
        /// </summary>
        private Format _lineSeperator;
        private Boolean _appendExtraLine;
        /// <summary>
        /// Starts null; the Tokens getter fills it on first read.
        /// </summary>
        private TokenSet _tokenSet;
        /// <summary>
        /// Defaults to true.
        /// </summary>
        private Boolean _createDirectory = true;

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

        /// <summary>
        /// The getter puts TokenSet.CreateCSV() in place whenever the field is null, both on first
        /// read and after null has been assigned.
        /// </summary>
        [Category("Serialisation"), Description("The tokens that describe each part of line, (eg CSV)")]
        public TokenSet Tokens { get { if (_tokenSet == null) _tokenSet = TokenSet.CreateCSV(); return _tokenSet; } set { _tokenSet = value; } }

        [Category("Serialisation"), Description("Create directory if missing otherwise throw error")]
        public bool CreateDirectory { get { return _createDirectory; } set { _createDirectory = value; } }

    }
}
