/*
 * Creates and adjusts CSV exchange configurations for copy and paste, and resolves a text encoding
 * from a profile. The copy and paste defaults both use tab delimiters, and paste also has no
 * header row. The adjusting methods change the passed configuration in place and leave other
 * configuration types untouched.
 */
using System.Text;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class ConfigurationExtensions
  {
    // Code pages other than the Unicode ones and ASCII are only known once this provider is registered.
    static ConfigurationExtensions() => Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);

    /// <summary>
    /// Tab-delimited; the header setting stays at the ConfigurationCSV default.
    /// </summary>
    public static IConfiguration CreateDefault_CopyCSV()
    {
      return new ConfigurationCSV()
      {
        Delimeters = DelimeterSet.CreateTAB()
      };
    }

    public static IConfiguration CreateDefault_PasteCSV()
    {
      return new ConfigurationCSV()
      {
        Delimeters = DelimeterSet.CreateTAB(),
        HasHeader = false
      };
    }

    /// <summary>
    /// Copies the profile's field open and close characters into the active delimiters only when
    /// the profile defines them, then reports whether the active set has them; a configuration that
    /// is not ConfigurationCSV is unchanged and gives false.
    /// </summary>
    public static bool UpdateCellSurrounds(
      this IConfiguration configuration)
    {
      if (configuration is ConfigurationCSV configurationCsv)
      {
        if (DelimeterSet.HasOpenClose(configurationCsv.DelimetersProfile))
        {
          configurationCsv.Delimeters.FieldOpen = configurationCsv.DelimetersProfile.FieldOpen;
          configurationCsv.Delimeters.FieldClose = configurationCsv.DelimetersProfile.FieldClose;
        }
        return DelimeterSet.HasOpenClose(configurationCsv.Delimeters);
      }
      return false;
    }

    /// <summary>
    /// Changes and returns the same instance, not a copy.
    /// </summary>
    public static IConfiguration AdaptForPaste(
      this IConfiguration configuration)
    {
      if (configuration is ConfigurationCSV configurationCsv)
        configurationCsv.HasHeader = false;
      return configuration;
    }

    public static Encoding CreateEncoding(
      this IConfigurationText profileDescriptor,
      bool createDefault)
    {
      // Tried in order: the library encoding for the profile's enum value, then a named code page
      // when the value is ISO_FR, then the ISO_EN default; the result can be null when
      // createDefault is false.
      Encoding encoding = null;
      TextFileEncoding.EncodingSupported? profileEncoding = profileDescriptor.Encoding;
      
      if (profileEncoding.HasValue)
      {
        encoding = TextFileEncoding.CreateEncoding(profileEncoding.Value, false);
      }

      if (encoding == null)
      {
        if (profileEncoding == TextFileEncoding.EncodingSupported.ISO_FR && !string.IsNullOrWhiteSpace(profileDescriptor.EncodingSpecific))
        {
          try
          {
            // Encoding.GetEncoding throws for an unknown name; the failure is swallowed and the
            // next fallback applies.
            encoding = Encoding.GetEncoding(profileDescriptor.EncodingSpecific);
          }
          catch
          {
          }
        }
      }
      
      if (createDefault && encoding == null)
        encoding = TextFileEncoding.CreateEncoding(TextFileEncoding.EncodingSupported.ISO_EN, true);
      
      return encoding;
    }
  }

  /********************************************************************************************/
}
