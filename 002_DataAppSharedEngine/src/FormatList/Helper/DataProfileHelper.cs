/*
 * Gives shared rules for profile names and extension lists, and adds extension methods that pick a
 * DataProfile from a collection by file path, extension, delimiter settings or clipboard default.
 * When the collection has no match for an extension or a clipboard default, a standalone profile
 * is built from a small set of known extensions, falling back to comma-separated settings.
 * ResetDefaults replaces a collection's contents with the built-in list. The current culture's
 * list separator is read once and cached for later use.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.RegularExpressions;
using System.Globalization;
using DataApp.Shared.Engine.FormatList.Interface;
using WelmeLio.Core.IO.Helper;

namespace DataApp.Shared.Engine.FormatList.Helper
{
  public static class DataProfileHelper
  {
    #region Consts/Statics

    const int c_intMaxNameLength = 256;
    const int c_intMaxExtLength = 64;
    private static string _localListSeparator;

    public static string LocalListSeparator
    {
      get {
        // Cached on first read, so a later change of the current culture is not seen.
        if (_localListSeparator == null) {
          _localListSeparator = CultureInfo.CurrentCulture.TextInfo.ListSeparator;
          _localListSeparator = string.IsNullOrEmpty(_localListSeparator) ? "," : _localListSeparator; // It seems it can be empty.
        }
        return _localListSeparator;
      }
    }

    /// <summary>
    /// Collapses each whitespace run to one space, trims only when final is true, then cuts the
    /// result to 256 characters. For example, "My   List " becomes "My List ", or "My List" when
    /// final is true.
    /// </summary>
    public static string CleanName(string strSource, bool final)
    {
      strSource = Regex.Replace(strSource, @"\s+", " ");
      if (final)
        strSource = strSource.Trim();
      if (strSource.Length <= c_intMaxNameLength)
        return strSource;
      return strSource.Substring(0, c_intMaxNameLength);
    }

    /// <summary>
    /// Strips every character except letters A–Z and digits from each comma-separated piece and
    /// lowercases it, so ".CSV, .Txt" becomes "csv,txt". Pieces longer than 64 characters after
    /// cleaning are dropped. Leading empty pieces vanish, while later ones leave a comma, so
    /// ",csv," becomes "csv,".
    /// </summary>
    public static string CleanExtension(string strSource)
    {
      if (string.IsNullOrEmpty(strSource))
        return string.Empty;

      var sbClean = new StringBuilder();
      string strClean;
      foreach (string strExt in strSource.Split(new[] { ',' })) {
        strClean = Regex.Replace(strExt, "[^A-Z0-9]", string.Empty, RegexOptions.IgnoreCase).Trim().ToLower();
        if (strClean.Length <= c_intMaxExtLength) {
          if (sbClean.Length > 0) {
            sbClean.Append(',');
          }
          sbClean.Append(strClean);
        }
      }
      return sbClean.ToString();
    }

    #endregion

    #region Operations

    /// <summary>
    /// Removes a compressed-file suffix through CompressionHelper before taking the extension, so
    /// the choice follows the inner file type.
    /// </summary>
    public static DataProfile FindFromPath(
      this DataProfileCollection formatCollection, string strFileName)
    {
      return formatCollection.FindFromExtension(
        Path.GetExtension(
          CompressionHelper.RemoveCompressedExtension(strFileName)));
    }

    /// <summary>
    /// Cleans the extension first, so ".CSV" is looked up as "csv". The first profile that lists it
    /// wins; otherwise a new standalone profile comes from FromKnownExtension. An empty extension
    /// matches no profile and yields the comma-separated fallback named "Default", because the
    /// trailing space is trimmed.
    /// </summary>
    public static DataProfile FindFromExtension(
      this DataProfileCollection formatCollection, string strExtension)
    {
      strExtension = CleanExtension(strExtension);
      return formatCollection
        .FirstOrDefault(item => item.HasExtension(strExtension)) 
        ?? FromKnownExtension(strExtension);
    }

    public static DataProfile FindFromProfile(
      this DataProfileCollection formatCollection, IDelimeterDescriptor sfFind)
    {
      return formatCollection
        .FirstOrDefault(item => EqualsProfile(item, sfFind)); // null if not found 
    }

    /// <summary>
    /// Two nulls are equal, while one null is not. Compares the open, separator and close strings
    /// ignoring case, plus AlwaysSurround and FirstRowHeader; the escape character and the
    /// clipboard and file settings are not compared.
    /// </summary>
    public static bool EqualsProfile(IDelimeterDescriptor sfLeft, IDelimeterDescriptor sfRight)
    {
      if (sfLeft == null && sfRight == null)
        return true;
      if (sfLeft == null || sfRight == null)
        return false;
      return
        string.Equals(sfLeft.FieldOpen, sfRight.FieldOpen, System.StringComparison.OrdinalIgnoreCase) &&
        string.Equals(sfLeft.FieldSeparate, sfRight.FieldSeparate, System.StringComparison.OrdinalIgnoreCase) &&
        string.Equals(sfLeft.FieldClose, sfRight.FieldClose, System.StringComparison.OrdinalIgnoreCase) &&
        sfLeft.AlwaysSurround == sfRight.AlwaysSurround &&
        sfLeft.FirstRowHeader == sfRight.FirstRowHeader;
    }

    /// <summary>
    /// SingleOrDefault throws if more than one profile has the flag, and the ClipboardDefault
    /// setter clears the others only for a profile that has an owner. With no flagged profile, a
    /// new tab-separated profile is returned.
    /// </summary>
    public static DataProfile FindClipboardDefault(
      this DataProfileCollection formatCollection)
    {
      var data = formatCollection
        .SingleOrDefault(item => item.ClipboardDefault); // null if not found 
      return data ?? FromKnownExtension("tab");
    }

    /// <summary>
    /// By operator precedence the condition reads includeNotAssociated OR (FileAssociate AND
    /// non-blank FileExtensions), so passing true returns every profile, even one with no
    /// extensions.
    /// </summary>
    public static IEnumerable<DataProfile> GetAllExtensionProfiles(this DataProfileCollection formatCollection,
      bool includeNotAssociated = false)
    {
      foreach (DataProfile formatDesc in formatCollection) {
        if (includeNotAssociated || (formatDesc.FileAssociate) && !string.IsNullOrWhiteSpace(formatDesc.FileExtensions))
          yield return formatDesc;
      }
    }

    /// <summary>
    /// Yields extensions in collection order and can repeat an extension that several profiles
    /// list.
    /// </summary>
    public static IEnumerable<string> GetAllExtensions(this DataProfileCollection formatCollection)
    {
      foreach (DataProfile formatDesc in formatCollection) {
        foreach (string strExtension in formatDesc.GetExtensions()) {
          yield return strExtension;
        }
      }
    }

    /// <summary>
    /// Returns a new profile with no owner on each call. The switch is case-sensitive, so callers
    /// pass cleaned, lowercase extensions. "tsv" and "tab" share one profile that lists both. Any
    /// other value, including empty, gets comma-separated settings that list that value.
    /// </summary>
    public static DataProfile FromKnownExtension(string strExtension)
    {
      switch (strExtension) {
      case "csv":
        return new DataProfile("Default " + strExtension) {
          FieldOpen = "\"",
          FieldClose = "\"",
          FieldSeparate = ",",
          AlwaysSurround = false,
          FirstRowHeader = true,
          FileEnable = true,
          FileExtensions = "csv",
          FileAssociate = true,
        };
      case "psv":
        return new DataProfile("Default " + strExtension) {
          FieldOpen = "\"",
          FieldClose = "\"",
          FieldSeparate = "|",
          AlwaysSurround = false,
          FirstRowHeader = true,
          FileEnable = true,
          FileExtensions = "psv",
          FileAssociate = true,
        };
      case "tsv":
      case "tab":
        return new DataProfile("Default " + strExtension) {
          FieldOpen = "\"",
          FieldClose = "\"",
          FieldSeparate = "Tab",
          AlwaysSurround = false,
          FirstRowHeader = true,
          FileEnable = true,
          FileExtensions = "tsv,tab",
          FileAssociate = true,
        };
      case "txt":
        return new DataProfile("Default " + strExtension) {
          FieldOpen = string.Empty,
          FieldClose = string.Empty,
          FieldSeparate = "Tab",
          AlwaysSurround = false,
          FirstRowHeader = false,
          FileEnable = true,
          FileExtensions = "txt",
          FileAssociate = true,
        };
      default:
        return new DataProfile("Default " + strExtension) {
          FieldOpen = "\"",
          FieldClose = "\"",
          FieldSeparate = ",",
          AlwaysSurround = false,
          FirstRowHeader = true,
          FileEnable = true,
          FileExtensions = strExtension,
          FileAssociate = true,
        };
      }
    }

    #endregion

    #region Reset Formats

    /// <summary>
    /// Clears the collection and adds eight profiles in a fixed order. Three names appear twice
    /// because Add does not renumber, so name lookups find the first of each pair; the two members
    /// of each pair differ in their header settings. The comma profiles use the culture's list
    /// separator, for example ";" where that is the culture's separator.
    /// </summary>
    public static void ResetDefaults(this DataProfileCollection formatCollection)
    {
      string strLocalListSeparator = LocalListSeparator;

      formatCollection.Clear();

      var formatDesc = formatCollection.Add("Comma Separated");
      formatDesc.FieldOpen = "\"";
      formatDesc.FieldClose = "\"";
      formatDesc.FieldSeparate = strLocalListSeparator;
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = true;
      formatDesc.ClipboardEnable = true;
      formatDesc.ClipboardIncludeHeader = true;
      formatDesc.FileEnable = true;
      formatDesc.FileExtensions = "csv";
      formatDesc.FileAssociate = true;

      formatDesc = formatCollection.Add("Comma Separated");
      formatDesc.FieldOpen = "\"";
      formatDesc.FieldClose = "\"";
      formatDesc.FieldSeparate = strLocalListSeparator;
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = false;
      formatDesc.ClipboardEnable = true;
      formatDesc.ClipboardIncludeHeader = false;
      formatDesc.FileEnable = true;
      formatDesc.FileExtensions = string.Empty;
      formatDesc.FileAssociate = false;

      formatDesc = formatCollection.Add("Pipe Separated");
      formatDesc.FieldOpen = "\"";
      formatDesc.FieldClose = "\"";
      formatDesc.FieldSeparate = "|";
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = true;
      formatDesc.ClipboardEnable = false;
      formatDesc.ClipboardIncludeHeader = true;
      formatDesc.FileEnable = true;
      formatDesc.FileExtensions = "psv";
      formatDesc.FileAssociate = true;

      formatDesc = formatCollection.Add("Tab Separated");
      formatDesc.FieldOpen = string.Empty;
      formatDesc.FieldClose = string.Empty;
      formatDesc.FieldSeparate = "Tab";
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = true;
      formatDesc.ClipboardEnable = true;
      formatDesc.ClipboardIncludeHeader = true;
      formatDesc.FileEnable = true;
      formatDesc.FileExtensions = "tsv,tab";
      formatDesc.FileAssociate = true;

      formatDesc = formatCollection.Add("Tab Separated");
      formatDesc.FieldOpen = string.Empty;
      formatDesc.FieldClose = string.Empty;
      formatDesc.FieldSeparate = "Tab";
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = true;
      // This is set after the profile is added, so the profile already has an owner and an
      // ordinal, and CheckDefault clears the flag on all the others.
      formatDesc.ClipboardDefault = true;
      formatDesc.ClipboardEnable = true;
      formatDesc.ClipboardIncludeHeader = false;
      formatDesc.FileEnable = true;
      formatDesc.FileExtensions = string.Empty;
      formatDesc.FileAssociate = true;

      formatDesc = formatCollection.Add("Text File");
      formatDesc.FieldOpen = string.Empty;
      formatDesc.FieldClose = string.Empty;
      formatDesc.FieldSeparate = "Tab";
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = false;
      formatDesc.ClipboardEnable = false;
      formatDesc.ClipboardIncludeHeader = false;
      formatDesc.FileEnable = true;
      formatDesc.FileExtensions = "txt";
      formatDesc.FileAssociate = true;

      formatDesc = formatCollection.Add("Text Only");
      formatDesc.FieldOpen = string.Empty;
      formatDesc.FieldClose = string.Empty;
      formatDesc.FieldSeparate = string.Empty;
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = false;
      formatDesc.ClipboardEnable = true;
      formatDesc.ClipboardIncludeHeader = true;
      formatDesc.FileEnable = false;
      formatDesc.FileExtensions = string.Empty;
      formatDesc.FileAssociate = false;

      formatDesc = formatCollection.Add("Text Only");
      formatDesc.FieldOpen = string.Empty;
      formatDesc.FieldClose = string.Empty;
      formatDesc.FieldSeparate = string.Empty;
      formatDesc.AlwaysSurround = false;
      formatDesc.FirstRowHeader = false;
      formatDesc.ClipboardEnable = true;
      formatDesc.ClipboardIncludeHeader = false;
      formatDesc.FileEnable = false;
      formatDesc.FileExtensions = string.Empty;
      formatDesc.FileAssociate = false;
    }

    #endregion
  }
}
