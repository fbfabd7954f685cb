/*
 * Reads the opening lines of an adapter's content as plain text and reports the reader's content
 * type and decoded encoding. A line-per-cell parser turns each line into a row, and the first
 * field of each row is appended as one line. The reader stays open until the content type and
 * encoding have been copied into the result.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Direct;

namespace DataApp.Shared.Engine.Actions
{
  public class LoadBufferFileParams
  {
    public IAdapter Source { get; set; }

    /// <summary>
    /// Maximum lines kept; zero or less gives empty text.
    /// </summary>
    public int RowCount { get; set; }
  }

  //====================================================================================================================
  public class LoadBufferFileResult
  {
    public string FileText { get; set; }

    public EncodingSupported FileEncoding { get; set; }

    public WelmeLio.Core.WEB.Common.MIMETypes.MIMEType ContentType { get; set; }
  }

  //--------------------------------------------------------------------------------------------------------------------
  public class LoadBufferFileAction : IAsynAction<LoadBufferFileParams, LoadBufferFileResult>
  {
    public void Initialise(Monitor<LoadBufferFileParams, LoadBufferFileResult> monitor)
    {
    }

    public void Execute(Monitor<LoadBufferFileParams, LoadBufferFileResult> monitor)
    {
      var sbProcessed = new System.Text.StringBuilder();

      monitor.SetMessageTemplate("Processing");
      // The result exists before reading starts so that ContentType and FileEncoding can be filled
      // in while the reader is still open.
      monitor.Result = new LoadBufferFileResult();
      using (IReaderText contentReader = monitor.Parameter.Source.CreateReader(true))
      {
        using (var tdrPresentation = new TextDataReader(contentReader.Reader, new CellParserLine(), false))
        {
          // Read runs before the count check, so one row past the limit is consumed but not kept;
          // with RowCount 3 a fourth row is read and dropped.
          for (int intRow = 0; tdrPresentation.Read() && intRow < monitor.Parameter.RowCount; intRow++)
          {
            // A row with no fields still gives an empty line, so blank lines keep their place in
            // the text.
            if (tdrPresentation.FieldCount > 0)
              sbProcessed.AppendLine(tdrPresentation[0]);
            else
              sbProcessed.AppendLine();
          }
        }

        // Both values are read inside the using block, before the reader is disposed.
        monitor.Result.ContentType = contentReader.ContentType;
        monitor.Result.FileEncoding = contentReader.EncodingDocument.DecodeEncoding();
      }

      // Lines end with the platform newline from AppendLine, not with the file's own line endings.
      monitor.Result.FileText = sbProcessed.ToString();
      monitor.SetMessageTemplate("Processed");
    }

    public void Abandon()
    {
    }
  }
}
