/*
 * Reads up to RowCount lines from an adapter's text reader and returns them joined as one string,
 * together with the reader's content type and decoded file encoding. Execute opens the reader and
 * parses each line through TextDataReader with a CellParserLine. It appends the first field of
 * each row, or an empty line when the row has no fields. Initialise and Abandon do nothing.
 */
using System.Text;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Constant;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.WEB.Common.MIMETypes;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Direct;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using DataApp.Shared.Engine.DataCleanContext;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Interface;
using WelmeLio.Core.Text;

namespace DataApp.Shared.Engine.Actions.AsyncExchange
{
    public class LoadBufferFileParams
    {
        public IAdapter? Source { get; set; }
        public int RowCount { get; set; }
    }

    public class LoadBufferFileResult
    {
        /// <summary>
        /// All read lines, each ending with the line terminator added by AppendLine.
        /// </summary>
        public string? FileText { get; set; }
        public TextFileEncoding.EncodingSupported FileEncoding { get; set; }
        public MIMEType ContentType { get; set; }
    }
    
    /// <summary>A load buffer file action.</summary>
    public class LoadBufferFileAction : IAsynAction<LoadBufferFileParams, LoadBufferFileResult>
    {
        /// <summary>Initializes this object.</summary>
        public void Initialise(Monitor<LoadBufferFileParams, LoadBufferFileResult> monitor)
        { }

        /// <summary>Executes.</summary>
        public void Execute(Monitor<LoadBufferFileParams, LoadBufferFileResult> monitor)
        {
            StringBuilder sb = new StringBuilder();
            monitor.SetMessageTemplate("Processing");
            // The result is created before reading, so the monitor already holds an empty result
            // object if reading throws partway.
            monitor.Result = new LoadBufferFileResult();
            using (IReaderText readerText = monitor.Parameter.Source.CreateReader(true))
            {
                using (TextDataReader textDataReader = new TextDataReader(readerText.Reader, new CellParserLine(), false))
                {
                    // Read is called before the count check, so with RowCount 3 a fourth line is
                    // read but not appended; a RowCount of zero or less yields empty text.
                    for (int i = 0; textDataReader.Read() && (i < monitor.Parameter.RowCount); i++)
                    {
                        // A line with no fields still produces a line break, so blank lines keep
                        // their place in the output.
                        if (textDataReader.FieldCount > 0)
                        {
                            sb.AppendLine(textDataReader[0]);
                        }
                        else
                        {
                            sb.AppendLine();
                        }
                    }
                }

                // Taken inside the using block, while readerText is still open.
                monitor.Result.ContentType = readerText.ContentType;
                monitor.Result.FileEncoding = TextFileEncoding.DecodeEncoding(readerText.EncodingDocument);
            }

            monitor.Result.FileText = sb.ToString();

            monitor.SetMessageTemplate("Processed");
        }

        /// <summary>Abandons this object.</summary>
        public void Abandon()
        { }
    }
}
