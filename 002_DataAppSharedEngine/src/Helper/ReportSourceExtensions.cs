/*
 * Renders a report source's columns and rows as an HTML table through the HTML table adaptor,
 * writing into an in-memory buffer, and returns the buffered text.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class ReportSourceExtensions
  {
    public static string CompileHTMLData(this IReportSource reportSource, ConfigurationHTML configuration)
    {
      int index = 0;
      BufferContainer container = new BufferContainer();
      using (ITarget target = AdapterMacros.CreateHTMLTableAdaptor(configuration, container).CreateTarget())
      {
        // Close(true) runs only after every row is written; on any failure the target is closed
        // with false and the exception is rethrown, and the using block disposes the target either
        // way.
        try
        {
          target.Open(reportSource.Columns);
          for (; index < reportSource.Rows.Count; ++index)
            target.WriteRow(reportSource.Columns, reportSource.Rows[index]);
          target.Close(true);
        }
        catch
        {
          if (target != null)
            target.Close(false);
          throw;
        }
      }
      // Read only after the target is closed, so all output is in the buffer.
      return container.BufferText;
    }
  }

  /********************************************************************************************/
}
