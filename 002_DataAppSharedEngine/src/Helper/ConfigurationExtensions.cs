namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class ConfigurationExtensions
  {
    // Code pages other than the Unicode ones and ASCII are only known once this provider is registered.
    static ConfigurationExtensions() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

    /// <summary>
    /// Tab-separated with the default header setting, for copying.
    /// </summary>
    public static DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration CreateDefault_CopyCSV()
    {
      return (DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration) new DataApp.Shared.Engine.ExchangeEdit.Configuration.ConfigurationCSV()
      {
        Delimeters = WelmeLio.Core.TextTable.Shared.DelimeterSet.CreateTAB()
      };
    }

    /// <summary>
    /// Pasted text is treated as all data with no header row.
    /// </summary>
    public static DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration CreateDefault_PasteCSV()
    {
      return (DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration) new DataApp.Shared.Engine.ExchangeEdit.Configuration.ConfigurationCSV()
      {
        Delimeters = WelmeLio.Core.TextTable.Shared.DelimeterSet.CreateTAB(),
        HasHeader = false
      };
    }

    /// <summary>
    /// Copies the field open and close characters from the profile when it has them. Returns
    /// whether the active delimiters now enclose fields.
    /// </summary>
    public static bool UpdateCellSurrounds(
      this DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration configuration)
    {
      if (configuration is DataApp.Shared.Engine.ExchangeEdit.Configuration.ConfigurationCSV configurationCsv)
      {
        if (WelmeLio.Core.TextTable.Shared.DelimeterSet.HasOpenClose(configurationCsv.DelimetersProfile))
        {
          configurationCsv.Delimeters.FieldOpen = configurationCsv.DelimetersProfile.FieldOpen;
          configurationCsv.Delimeters.FieldClose = configurationCsv.DelimetersProfile.FieldClose;
        }
        return WelmeLio.Core.TextTable.Shared.DelimeterSet.HasOpenClose(configurationCsv.Delimeters);
      }
      return false;
    }

    public static DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration AdaptForPaste(
      this DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration configuration)
    {
      if (configuration is DataApp.Shared.Engine.ExchangeEdit.Configuration.ConfigurationCSV configurationCsv)
        configurationCsv.HasHeader = false;
      return configuration;
    }

    /// <summary>
    /// Tries the named encoding first. For ISO_FR it then tries EncodingSpecific by name, ignoring
    /// unknown names. When createDefault is set it falls back to ISO_EN. Can return null when
    /// createDefault is false.
    /// </summary>
    public static System.Text.Encoding CreateEncoding(
      this DataApp.Shared.Engine.ExchangeEdit.Interface.IConfigurationText profileDescriptor,
      bool createDefault)
    {
      System.Text.Encoding encoding = (System.Text.Encoding) null;
      System.Nullable<WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported> encoding1 = profileDescriptor.Encoding;
      
      if (encoding1.HasValue)
      {
        encoding1 = profileDescriptor.Encoding;
        encoding = WelmeLio.Core.Text.TextFile.TextFileEncoding.CreateEncoding(encoding1.Value, false);
      }

      if (encoding == null)
      {
        encoding1 = profileDescriptor.Encoding;
        WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported encodingSupported = WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported.ISO_FR;
        if (encoding1.GetValueOrDefault() == encodingSupported & encoding1.HasValue && !string.IsNullOrWhiteSpace(profileDescriptor.EncodingSpecific))
        {
          try
          {
            encoding = System.Text.Encoding.GetEncoding(profileDescriptor.EncodingSpecific);
          }
          catch
          {
          }
        }
      }
      
      if (createDefault && encoding == null)
        encoding = WelmeLio.Core.Text.TextFile.TextFileEncoding.CreateEncoding(WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported.ISO_EN, true);
      
      return encoding;
    }
  }

  /********************************************************************************************/
}
