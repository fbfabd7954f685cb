/*
 * Encodes or decodes a cell's text as HTML or as URL text, following the rule's encoding type and
 * direction. Initialise picks one string-to-string delegate, and ProcessValue applies it to each
 * non-empty cell, so Initialise must run before the first value.
 */
using System;
using System.Text;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.WEB.Common;
using WelmeLio.Core.WEB.Markup.HTML.Common;
using WelmeLio.Core.WEB.Markup.HTML.Interface;
using WelmeLio.Core.WEB.Markup.HTML.Parsing;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_HTMLEncode : ProcessorOperationCell_Base
    {
        private readonly RuleOperationCell_HTMLEncode.EncodingType _encodingType;
        /// <summary>
        /// True selects encoding and false selects decoding for the chosen encoding type.
        /// </summary>
        private readonly bool _bEncode;
        /// <summary>
        /// Kept in a field because the HTML decode delegate is bound to this decoder instance.
        /// </summary>
        private HTMLTextDecoder _textDecoder;
        private Func<string, string> _funcEncode;
        public ProcessorOperationCell_HTMLEncode(RuleOperationCell_HTMLEncode rbBuild) : base(rbBuild)
        {
            this._encodingType = rbBuild.Encoding;
            this._bEncode = rbBuild.Encode;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            // Identity is the fallback, so an encoding type without a case passes text through
            // unchanged.
            this._funcEncode = value => value;
            switch(this._encodingType)
            {
                case RuleOperationCell_HTMLEncode.EncodingType.HTML:
                    if(this._bEncode)
                    {
                        this._funcEncode = HTMLText.HtmlEncode;
                    }
                    else
                    {
                        this._textDecoder = new HTMLTextDecoder();
                        this._funcEncode = this._textDecoder.Decode;
                    }
                    break;
                case RuleOperationCell_HTMLEncode.EncodingType.URL:
                    if (this._bEncode)
                    {
                        this._funcEncode = URLHelper.UrlEncode;
                    }
                    else
                    {
                        this._funcEncode = URLHelper.UrlDecode;
                    }
                    break;
            }
            base.Initialise(processorContext);
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            // Null and empty cells are returned without calling the delegate.
            if (string.IsNullOrEmpty(strSource)) return strSource;
            return this._funcEncode(strSource);
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }
    }
}
