/*
 * Converts a cell's HTML into plain text and can shorten the result to a maximum length, at a
 * character position or at a word boundary, with an optional "..." suffix. Initialise creates one
 * parser, one text extractor and one output buffer, which every ProcessValue call reuses. Each
 * call writes the extracted text into the buffer through a StringWriter, truncates it, reads it
 * out and clears it.
 */
using System;
using System.IO;
using System.Text;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using WelmeLio.Core.WEB.Markup.HTML.Extraction;
using WelmeLio.Core.WEB.Markup.HTML.Parsing;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    public class ProcessorOperationCell_HTMLExtract : ProcessorOperationCell_Base
    {
        private readonly RuleOperationCell_HTMLExtract.TruncateAction _truncateAction;
        private readonly int _nMaxLength;
        private readonly bool _bAddEllipsis;

        private HTMLParser _htmlReader;
        private StringBuilder _sbTextOutput;
        private ExtractorText _htmlToText;
        /// <summary>
        /// Check handed to the parser on each call; with truncation on, it reports true only while
        /// the buffer is shorter than _nMaxLength.
        /// </summary>
        private Func<bool> _funcRunning;
        public ProcessorOperationCell_HTMLExtract(RuleOperationCell_HTMLExtract rbBuild) : base(rbBuild)
        {
            this._truncateAction = rbBuild.Action;
            this._nMaxLength = rbBuild.MaxLength;
            this._bAddEllipsis = rbBuild.AddEllipsis;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            this._htmlReader = new HTMLParser();
            this._sbTextOutput = new StringBuilder();
            this._htmlToText = new ExtractorText();
            if(this._truncateAction == RuleOperationCell_HTMLExtract.TruncateAction.Leave)
            {
                this._funcRunning =  ()=> { return true; };
            }
            else
            {
                this._funcRunning = delegate() { return this._sbTextOutput.Length < _nMaxLength; };
            }
            base.Initialise(processorContext);
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            if (string.IsNullOrEmpty(strSource)) return strSource;
            string strOutput = string.Empty;
            try
            {
                // Disposing a StringWriter leaves the StringBuilder it wraps intact, so the text
                // is still there for truncation below.
                using(StringWriter swOutput = new StringWriter(this._sbTextOutput))
                {
                    this._htmlToText.SetTarget(swOutput);
                    this._htmlReader.ProcessSource(strSource, this._htmlToText, this._funcRunning);
                    // The extractor's target is detached so that it does not keep the writer being
                    // disposed.
                    this._htmlToText.SetTarget(null);
                }
                switch(this._truncateAction)
                {
                    case RuleOperationCell_HTMLExtract.TruncateAction.TruncateWord:
                        this.TruncateBufferWord();
                        break;
                    case RuleOperationCell_HTMLExtract.TruncateAction.TruncateChar:
                        this.TruncateBufferChar();
                        break;
                    default: break;
                }

                strOutput = this._sbTextOutput.ToString();
                // Clearing here keeps one cell's text from carrying into the next call.
                this._sbTextOutput.Length = 0;
            }
            catch(Exception xptError)
            {
                // The error is written to the console and rethrown unchanged.
                Console.WriteLine(xptError);
                throw;
            }
            return strOutput;
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            base.Finalize(processorContext);
        }

        private void TruncateBufferChar()
        {
            if(this._sbTextOutput.Length > this._nMaxLength)
            {
                // With a maximum of 10 and the ellipsis on, a longer buffer is cut to 7
                // characters, and "..." brings it back to exactly 10.
                this._sbTextOutput.Length = this._nMaxLength - ((this._bAddEllipsis)?(3):(0));
                if(this._bAddEllipsis)
                {
                    this._sbTextOutput.Append(@"...");
                }
            }
        }

        private void TruncateBufferWord()
        {
            if(this._sbTextOutput.Length > this._nMaxLength)
            {
                int nMax = this._nMaxLength - ((this._bAddEllipsis)?(3):(0));
                // Scans back from the cut point for the first whitespace or other non-letter,
                // non-digit character; the cut then falls just before it.
                int nIndex = nMax;
                for(; nIndex >= 0; nIndex--)
                {
                    char currChar = this._sbTextOutput[nIndex];
                    if(char.IsWhiteSpace(currChar) || !char.IsLetterOrDigit(currChar))
                    {
                        break;
                    }
                }
                // When no boundary is found, or it sits at index 0, the cut falls back to the
                // plain character position.
                if(nIndex <= 0)
                {
                    nIndex = nMax;
                }
                // Example: "Hello wonderful world" with a maximum of 10 and the ellipsis on gives
                // nMax 7; the scan stops at the space at index 5, and the result is "Hello...".
                this._sbTextOutput.Length = nIndex;
                if(this._bAddEllipsis)
                {
                    this._sbTextOutput.Append(@"...");
                }
            }
        }
    }
}
