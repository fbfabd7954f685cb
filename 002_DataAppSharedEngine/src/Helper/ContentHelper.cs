using System;

namespace DataApp.Shared.Engine.Helper
{
  /********************************************************************************************/
  public static class ContentHelper
  {
    /// <summary>
    /// Only text starting with www, http or file is tried. It must give an absolute URL on port 80
    /// or 443, or use the file scheme.
    /// </summary>
    public static WelmeLio.Core.WEB.Location.Url CheckForUrl(this string source)
    {
      if (string.IsNullOrEmpty(source))
        return (WelmeLio.Core.WEB.Location.Url) null;
      if (source.StartsWith("www", StringComparison.OrdinalIgnoreCase) 
            || source.StartsWith("http", StringComparison.OrdinalIgnoreCase) 
            || source.StartsWith("file", StringComparison.OrdinalIgnoreCase))
      {
        WelmeLio.Core.WEB.Location.Url url = new WelmeLio.Core.WEB.Location.Url(source, "http");
        if (url.IsAbsolute(true) && (url.PortNumber == 80 || url.PortNumber == 443 || url.Schema == "file"))
          return url;
      }
      return (WelmeLio.Core.WEB.Location.Url) null;
    }
  }

  /********************************************************************************************/
}
