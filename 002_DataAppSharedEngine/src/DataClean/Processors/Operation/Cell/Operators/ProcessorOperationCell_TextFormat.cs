/*
 * Reformats a cell value as text, HTML/XML or JSON, optionally stripping accents first. Initialise
 * chooses _funcEncode for the configured format and creates only the helpers that format needs;
 * ProcessValue then applies it to each value. For HTML and XML, HTMLParser feeds the parsed input
 * to HTMLFormatter, which writes into a StringWriter over _stringBuilder, so the formatted result
 * is read from that builder. Finalize disposes the writer and drops the helpers.
 */
namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators
{
    using System;
    using System.IO;
    using System.Text;

    using WelmeLio.Core.TextTable.Storage.Shared.Interface;
    using WelmeLio.Core.Text.Common;
    using WelmeLio.Core.Text.Serialisation.JSON;
    using WelmeLio.Core.WEB.Markup.HTML.Common;
    using WelmeLio.Core.WEB.Markup.HTML.Formatting;
    using WelmeLio.Core.WEB.Markup.HTML.Parsing;
    using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared;
    using DataApp.Shared.Engine.DataCleanContext.Interface;
    using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;

    public class ProcessorOperationCell_TextFormat :
        ProcessorOperationCell_Base
    {
        private readonly RuleOperationCell_TextFormat.FormatType _formatType;
        private readonly bool _bRemoveAccents;

        // *** Values we need
        private Func<string, string> _funcEncode;
        private TextCompiler _textCompiler;
        private HTMLParser _htmlReader;
        private HTMLFormatter _htmlFormatter;
        private StringBuilder _stringBuilder;
        private StringWriter _writerFormatted;

        public ProcessorOperationCell_TextFormat(RuleOperationCell_TextFormat rbBuild) :
            base(rbBuild)
        {
            _formatType = rbBuild.Formatting;
            _bRemoveAccents = rbBuild.RemoveAccents;
            return;
        }

        public override void Initialise(IProcessorContext processorContext)
        {
            // *** 
            _funcEncode = (value) => value;
            // ******************
            switch (_formatType)
            {
                case RuleOperationCell_TextFormat.FormatType.Text:
                    {

                        _textCompiler = new TextCompiler();
                        _funcEncode = TextFormat;
                        // *
                        break;
                    }
                case RuleOperationCell_TextFormat.FormatType.HTML:
                case RuleOperationCell_TextFormat.FormatType.XML:
                    {
                        // *
                        _htmlReader = new HTMLParser();

                        _htmlFormatter = new HTMLFormatter();
                        _stringBuilder = new StringBuilder();
                        _writerFormatted = new StringWriter(_stringBuilder);
                        // The formatter keeps writing to this writer for the life of the setup;
                        // HTMLFormat only clears and reads the underlying builder.
                        _htmlFormatter.SetTarget(_writerFormatted);
                        _funcEncode = HTMLFormat;
                        break;
                    }
                case RuleOperationCell_TextFormat.FormatType.JSON:
                    {
                        _funcEncode = JSONFormat;
                        // *
                        break;
                    }
                case RuleOperationCell_TextFormat.FormatType.NoChange:
                    {
                        // NO CHANGE ...
                        break;
                    }
            }
            // ******************
            base.Initialise(processorContext);
            return;
        }

        public override string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            // Null and empty values are returned unchanged, without accent removal.
            if (string.IsNullOrEmpty(strSource) == true)
            {
                return strSource;
            }
            // *******
            if (_bRemoveAccents == true)
            {
                // Accents are removed before formatting, so the formatter sees the stripped text.
                strSource = DiacriticsHelper.RemoveDiacritics(strSource);
            }
            // *******
            return this._funcEncode(strSource);
        }

        public override void Finalize(IProcessorContext processorContext)
        {
            _textCompiler = null;
            _htmlReader = null;
            _htmlFormatter = null;
            _stringBuilder = null;

            if (_writerFormatted != null)
            {
                _writerFormatted.Dispose();
                _writerFormatted = null;
            }

            base.Finalize(processorContext);
            return;
        }

        // **** Private methods and functions ...
        private string TextFormat(string text)
        {
            _textCompiler.WriteText(text);
            return _textCompiler.Compile();
        }

        private string HTMLFormat(string text)
        {
            // Cleared first because the same builder collects the output for every value.
            _stringBuilder.Length = 0;
            using (StringReader sr = new StringReader(text))
            {
                _htmlReader.ProcessSource(sr, _htmlFormatter, () => true);
            }

            // Now we send it out, never handled as a text value ...
            return _stringBuilder.ToString();
        }

        private string JSONFormat(string text)
        {
            return JSON.Format(text, null);
        }
    }
}
