/*
 * Settings for text-template file targets: encoding, line breaks, the template text with its
 * script dialect, and folder creation. The encoding settings match the inputs CreateEncoding in
 * TargetExtensions reads.
 */
using System;
using System.ComponentModel;
using System.Text;

using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.TextFile;

using DataApp.Shared.Engine.Scripting.Constant;

namespace DataApp.Shared.Engine.Exchange.Target.Instance.Target
{
    public class TextTemplateTargetInstanceDescriptor : Common.BaseTargetInstanceDescriptor, Interface.ITargetInstanceDescriptorFile
    {
        /// <summary>
        /// True by default, so a supplied source encoding wins over the two settings below.
        /// </summary>
        private bool _useSourceEncoding = true;
        /// <summary>
        /// UTF-8 unless changed. In Specified mode, EncodingSpecific decides the encoding, and a
        /// blank or unknown name falls back to UTF-8.
        /// </summary>
        private TextFileEncoding.EncodingSupported _fileEncoding = TextFileEncoding.EncodingSupported.UTF8;
        /// <summary>
        /// Starts empty and matters only in Specified mode.
        /// </summary>
        private String _encodingSpecific = String.Empty;
        /// <summary>
        /// Starts at the default value of Format.
        /// </summary>
        private Format _lineSeperator;
        /// <summary>
        /// False until set.
        /// </summary>
        private Boolean _appendExtraLine;
        /// <summary>
        /// Starts as an empty string rather than null, so readers get "" when no template is set.
        /// </summary>
        private String _textTemplate = String.Empty;
        /// <summary>
        /// Left at the enum's default value until a dialect is chosen.
        /// </summary>
        private ScriptDialect _scriptDialect;
        /// <summary>
        /// Defaults to true, so TextTemplateTargetDescriptor prepares the folder unless this is
        /// turned off.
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

        [Category("Script"), Description("Text template to use to transform the data")]
        public string TextTemplate { get { return _textTemplate; } set { _textTemplate = value; } }

        [Category("Script"), Description("Specifies the language to use with the script")]
        public ScriptDialect ScriptDialect { get { return _scriptDialect; } set { _scriptDialect = value; } }

        [Category("Serialisation"), Description("Create directory if missing otherwise throw error")]
        public bool CreateDirectory { get { return _createDirectory; } set { _createDirectory = value; } }
    }
}
