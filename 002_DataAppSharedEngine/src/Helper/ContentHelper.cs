/*
 * Recognises text that names a web or file location and turns it into a Url, returning null for
 * anything else.
 */
using System;
using WelmeLio.Core.WEB.Location;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class ContentHelper
  {
    public static Url CheckForUrl(this string source)
    {
      if (string.IsNullOrEmpty(source))
        return null;
      if (source.StartsWith("www", StringComparison.OrdinalIgnoreCase) 
            || source.StartsWith("http", StringComparison.OrdinalIgnoreCase) 
            || source.StartsWith("file", StringComparison.OrdinalIgnoreCase))
      {
        // Text that starts with www, http or file, in any case, is parsed with http as the default
        // scheme, and is accepted only when absolute and on port 80 or 443, or when its scheme is
        // exactly "file".
        Url url = new Url(source, "http");
        if (url.IsAbsolute(true) && (url.PortNumber == 80 || url.PortNumber == 443 || url.Schema == "file"))
          return url;
      }
      return null;
    }
  }

  /********************************************************************************************/
}
