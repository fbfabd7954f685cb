/*
 * Normalises path and name strings. Local paths get single backslashes, remote paths get single
 * forward slashes, and container names are reduced to lower-case letters, digits and single
 * hyphens. Null or empty input gives an empty string.
 */
using System.Text;
using System.Text.RegularExpressions;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class PathHelper
  {
    public static string CleanLocalFilePath(this string filePath)
    {
      if (string.IsNullOrEmpty(filePath))
        return string.Empty;
      StringBuilder stringBuilder = new StringBuilder();
      char[] separators = new char[] { '\\', '/' };
      for (int index = 0; index < filePath.Length; ++index)
      {
        char ch = filePath[index];
        switch (ch)
        {
          case '/':
          case '\\':
            // A separator is written as a backslash unless the builder already ends with one, so
            // "a//b" becomes "a\b"; at index 1 it is always written, which keeps a doubled
            // separator at the start.
            if (index == 1 || !WelmeLio.Core.Text.Extensions.StringBuilderExtensions.EndsWithAny(stringBuilder, separators))
            {
              stringBuilder.Append('\\');
              continue;
            }
            continue;
          default:
            stringBuilder.Append(ch);
            continue;
        }
      }
      return stringBuilder.ToString();
    }

    public static string CleanRemoteFilePath(this string filePath)
    {
      // Each run of slashes or backslashes becomes one '/', so "a\\b//c" gives "a/b/c".
      return string.IsNullOrEmpty(filePath) ? string.Empty : Regex.Replace(filePath, "[\\\\/]+", "/");
    }

    public static string CleanContainerName(this string name)
    {
      if (string.IsNullOrEmpty(name))
        return string.Empty;
      StringBuilder stringBuilder = new StringBuilder();
      for (int index = 0; index < name.Length; ++index)
      {
        char ch = name[index];
        // Other characters are dropped, and a hyphen is kept only after a kept character that is
        // not a hyphen, so "My_Data--Set!" gives "mydata-set".
        if (char.IsLetterOrDigit(ch))
          stringBuilder.Append(char.ToLower(ch));
        else if (ch == '-' && stringBuilder.Length > 0 && stringBuilder[stringBuilder.Length - 1] != '-')
          stringBuilder.Append(ch);
      }
      return stringBuilder.ToString();
    }
  }

  /********************************************************************************************/
}
