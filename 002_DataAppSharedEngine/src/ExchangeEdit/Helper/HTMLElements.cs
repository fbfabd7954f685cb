/*
 * Builds pieces of an HTML page as strings: the opening tags with head metadata, a style block,
 * the closing tags, and the class attribute for a cell's alignment. Callers join GetPageOpen,
 * GetPageStyle, their own table markup and GetPageClose in that order, as HTMLTableRecord does.
 * The style block therefore lands inside body, after head is closed. The class names from
 * Format_Alignment match rules that GetPageStyle writes only when rowStyle is true.
 */
using System;
using System.Diagnostics;
using System.Text;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    /// <summary>
    /// Generate text text in HTML format
    /// </summary>
    public static class HTMLElements
    {
        /// <summary>
        /// The title is empty. Generator takes the current process name and Author takes
        /// Environment.UserName. Neither value is HTML-encoded before it is placed inside the
        /// attribute quotes.
        /// </summary>
        public static string GetPageOpen()
        {
            StringBuilder bufferOut = new StringBuilder();

            // The process object is read only for its name.
            Process processCurrent = Process.GetCurrentProcess();
            bufferOut.AppendLine(@"<html>");
            bufferOut.AppendLine(@"<head>");
            bufferOut.AppendLine(@"<title></title>");
            // This only declares UTF-8. The page is correct only if whoever writes the string out
            // uses a UTF-8 encoding.
            bufferOut.AppendLine(@"<meta http-equiv=""Content-Type"" content=""text/html; charset=utf-8"">");
            bufferOut.Append(@"<meta name=""Generator"" content=""");
            bufferOut.Append(processCurrent.ProcessName);
            bufferOut.AppendLine(@""">");
            bufferOut.Append(@"<meta name=""Author"" content=""");
            bufferOut.Append(Environment.UserName);
            bufferOut.AppendLine(@""">");
            bufferOut.AppendLine(@"</head>");
            bufferOut.AppendLine(@"<body>");
            return bufferOut.ToString();
        }

        /// <summary>
        /// The font name and size go straight into the CSS; the size in CSS's own number format.
        /// </summary>
        public static string GetPageStyle(string fontName, double fontSize, bool rowStyle)
        {
            StringBuilder bufferOut = new StringBuilder();
            bufferOut.AppendLine(@"<style>");
            bufferOut.AppendLine(@"body, th, td, a");
            bufferOut.AppendLine(@"{");
            bufferOut.AppendLine(@"    font-family: '" + fontName + @"';");
            // The invariant culture keeps a dot as the decimal mark. For example, 10.5 becomes
            // "10.5pt" even under a culture that would print "10,5".
            bufferOut.AppendLine(@"    font-size: " + fontSize.ToString(System.Globalization.CultureInfo.InvariantCulture) + @"pt;");
            bufferOut.AppendLine(@"}");
            bufferOut.AppendLine(@"table");
            bufferOut.AppendLine(@"{");
            // Tables fill the width and collapse their borders into single gray 1px lines. Header
            // cells get the same gray fill that .Label uses below.
            bufferOut.AppendLine(@"    width: 100%;");
            bufferOut.AppendLine(@"    margin: 1px;");
            bufferOut.AppendLine(@"    border: gray 1px solid;");
            bufferOut.AppendLine(@"    border-spacing: 1px;");
            bufferOut.AppendLine(@"    border-collapse: collapse;");
            bufferOut.AppendLine(@"    background-color: white;");
            bufferOut.AppendLine(@"}");
            bufferOut.AppendLine(@"table th");
            bufferOut.AppendLine(@"{");
            bufferOut.AppendLine(@"    border: gray 1px solid;");
            bufferOut.AppendLine(@"    font-weight: bold;");
            bufferOut.AppendLine(@"    background-color: #DFDDDD;");
            bufferOut.AppendLine(@"    padding: 1px;");
            bufferOut.AppendLine(@"    vertical-align: top;");
            bufferOut.AppendLine(@"}");
            bufferOut.AppendLine(@"table td");
            bufferOut.AppendLine(@"{");
            bufferOut.AppendLine(@"    border: gray 1px solid;");
            bufferOut.AppendLine(@"    padding: 1px;");
            bufferOut.AppendLine(@"    vertical-align: top;");
            bufferOut.AppendLine(@"}");
            bufferOut.AppendLine(@"table tr");
            bufferOut.AppendLine(@"{");
            bufferOut.AppendLine(@"    height: 1.1em;");
            bufferOut.AppendLine(@"}");
            // The row and alignment classes are written only when rowStyle is true. With false,
            // only the .Label rule follows, which is the case HTMLTableRecord uses.
            if (rowStyle)
            {
                // RO shades a row light gray and RE sets it to white. Which rows get which class
                // is decided by the callers that emit the rows.
                bufferOut.AppendLine(@".RO { background-color: #EFEEEE; }");
                bufferOut.AppendLine(@".RE { background-color: white; }");

                // Classes ending in W let cell text wrap. The three without W add nowrap. The six
                // names here must stay in step with Format_Alignment.
                bufferOut.AppendLine(@".DLW { text-align: left; }");
                bufferOut.AppendLine(@".DCW { text-align: center; }");
                bufferOut.AppendLine(@".DRW { text-align: right; }");

                bufferOut.AppendLine(@".DL { text-align: left; white-space: nowrap; }");
                bufferOut.AppendLine(@".DC { text-align: center; white-space: nowrap; }");
                bufferOut.AppendLine(@".DR { text-align: right; white-space: nowrap; }");
            }
            else
            {
                // Label is the bold, shaded, non-wrapping style for the name column in
                // single-record tables.
                bufferOut.AppendLine(@".Label");
                bufferOut.AppendLine(@"{");
                bufferOut.AppendLine(@"    font-weight: bold;");
                bufferOut.AppendLine(@"    background-color: #DFDDDD;");
                bufferOut.AppendLine(@"    white-space: nowrap;");
                bufferOut.AppendLine(@"}");
            }
            bufferOut.AppendLine(@"</style>");
            return bufferOut.ToString();
        }

        /// <summary>
        /// Closes only body and html. Use it only after GetPageOpen; a fragment without the open
        /// tags needs no close.
        /// </summary>
        public static string GetPageClose()
        {
            StringBuilder bufferOut = new StringBuilder();
            bufferOut.AppendLine(@"</body>");
            bufferOut.AppendLine(@"</html>");
            return bufferOut.ToString();
        }

        /// <summary>
        /// bWrap chooses between the wrapping and non-wrapping class names. For example, Right with
        /// bWrap true gives class="DRW", and with false gives class="DR".
        /// </summary>
        public static string Format_Alignment(HAlignment caAlignment, bool bWrap)
        {
            if (bWrap)
            {
                switch (caAlignment)
                {
                    case HAlignment.Left:
                        return @"class=""DLW""";
                    case HAlignment.Center:
                        return @"class=""DCW""";
                    case HAlignment.Right:
                        return @"class=""DRW""";
                }
            }
            else
            {
                switch (caAlignment)
                {
                    case HAlignment.Left:
                        return @"class=""DL""";
                    case HAlignment.Center:
                        return @"class=""DC""";
                    case HAlignment.Right:
                        return @"class=""DR""";
                }
            }
            // Any other HAlignment value falls through to an empty string, so the cell gets no
            // class attribute.
            return String.Empty;
        }
    }
}
