namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class ReportSourceExtensions
  {
    /// <summary>
    /// Renders every row as an HTML table into memory. On failure the target is closed without
    /// committing and the error is rethrown.
    /// </summary>
    public static string CompileHTMLData(this WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.IReportSource reportSource, DataApp.Shared.Engine.ExchangeEdit.Configuration.ConfigurationHTML configuration)
    {
      int index = 0;
      DataApp.Shared.Engine.ExchangeEdit.Container.BufferContainer container = new DataApp.Shared.Engine.ExchangeEdit.Container.BufferContainer();
      using (DataApp.Shared.Engine.ExchangeEdit.Interface.ITarget target = DataApp.Shared.Engine.ExchangeEdit.Macro.AdapterMacros.CreateHTMLTableAdaptor((DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration) configuration, (DataApp.Shared.Engine.ExchangeEdit.Interface.IContainer) container).CreateTarget())
      {
        try
        {
          target.Open(((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICellSource) reportSource).Columns);
          for (; index < ((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICellSource) reportSource).Rows.Count; ++index)
            target.WriteRow(((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICellSource) reportSource).Columns, ((WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces.ICellSource) reportSource).Rows[index]);
          target.Close(true);
        }
        catch
        {
          if (target != null)
            target.Close(false);
          throw;
        }
      }
      return container.BufferText;
    }
  }

  /********************************************************************************************/
}
