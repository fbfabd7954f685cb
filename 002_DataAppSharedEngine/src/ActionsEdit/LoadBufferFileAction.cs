/*
 * Reads the opening lines of an adapter's content as plain text. A line-per-cell parser turns each
 * line into a row, and each row's first field becomes one line of the result, with rows that have
 * no fields kept as empty lines. Unlike the variant in Actions, it returns only the text.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Architecture.AsyncWorker;
using WelmeLio.Core.Architecture.Interface;
using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
using WelmeLio.Core.TextTable.TableReader.TabularParser;
using WelmeLio.Core.TextTable.TableReader.TabularParser.Direct;

namespace DataApp.Shared.Engine.ActionsEdit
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
      monitor.Result = new LoadBufferFileResult();
      // The reader and the parser over it are both disposed before the text is stored.
      using (IReaderText contentReader = monitor.Parameter.Source.CreateReader(true))
      {
        using (var tdrPresentation = new TextDataReader(contentReader.Reader, new CellParserLine(), false))
        {
          // Read runs before the count check, so one row past the limit is consumed but not kept;
          // with RowCount 2 a third row is read and dropped.
          for (int intRow = 0; tdrPresentation.Read() && intRow < monitor.Parameter.RowCount; intRow++)
          {
            // A row with no fields still appends an empty line, so blank lines keep their
            // position.
            if (tdrPresentation.FieldCount > 0)
              sbProcessed.AppendLine(tdrPresentation[0]);
            else
              sbProcessed.AppendLine();
          }
        }
      }

      monitor.Result.FileText = sbProcessed.ToString();
      monitor.SetMessageTemplate("Processed");
    }

    public void Abandon()
    {
    }
  }
}
