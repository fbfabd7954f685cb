/*
 * Reads the raw text of a text source line by line and joins the lines into one string for
 * preview, as an asynchronous action. A line parser is sized from the source's maximum cell size.
 * Each line is appended with a line break, and reading stops at the end of input or at the line
 * limit.
 */
using DataApp.Shared.Engine.Exchange.Source.Common;
using DataApp.Shared.Engine.Exchange.Source.Descriptor;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Text.Constant;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Direct;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.Text;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.Exchange.Source.Instance.Profile;

namespace DataApp.Shared.Engine.Actions.Preview
{
    public class LoadSourceTextParams
    {
        public ISourceDescriptorText Source
        {
            get;
            set;
        }

        public int LineCount
        {
            get;
            set;
        }
    }

    public class LoadSourceTextResult
    {
        public string Result
        {
            get;
            set;
        }
    }

    public class LoadSourceTextAction : IAsynAction<LoadSourceTextParams, LoadSourceTextResult>
    {
        public void Initialise(Monitor<LoadSourceTextParams, LoadSourceTextResult> monitor)
        {
        }

        public void Execute(Monitor<LoadSourceTextParams, LoadSourceTextResult> monitor)
        {
            StringBuilder builder = new StringBuilder();
            int countLine = 0;

            monitor.SetMessageTemplate("Processing");

            using (ITextReader source = monitor.Parameter.Source.CreateReader())
            {
                CellParser parser = new CellParserLine(GetMaxCellSize(monitor.Parameter.Source));

                // Null entries from the parser are skipped and do not count toward the limit.
                foreach (string line in parser.ProcessCells(source.Reader))
                {
                    if (line != null)
                    {
                        builder.AppendLine(line);
                        countLine++;

                        // A LineCount of zero or less keeps every line; with LineCount 2 the loop
                        // breaks after the second non-null line is appended.
                        if (monitor.Parameter.LineCount > 0 && countLine >= monitor.Parameter.LineCount)
                        {
                            break;
                        }
                    }
                }
            }

            monitor.Result = new LoadSourceTextResult() { Result = builder.ToString() };

            monitor.SetMessageTemplate("Processed");
        }

        public void Abandon()
        {
        }

        /// <summary>
        /// CSV descriptors supply their own configured cell size, converted through
        /// ParserConstants.ToMaxCellSizeChars, and every other descriptor gets the fixed 131072.
        /// </summary>
        private int GetMaxCellSize(ISourceDescriptor sourceDescriptor)
        {
            if (sourceDescriptor is CSVSourceDescriptor csvSource)
            {
                return ParserConstants.ToMaxCellSizeChars(csvSource.Instance.MaxCellSize);
            }
            else
            {
                return 131072;
            }
        }
    }
}
