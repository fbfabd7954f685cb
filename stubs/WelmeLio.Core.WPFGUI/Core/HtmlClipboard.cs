// Stand-in for the vendor WPF framework WelmeLio.Core.WPFGUI (not available): puts HTML on a
// clipboard data object in the clipboard's HTML format (a header of byte offsets before the page).
using System;
using System.Globalization;
using System.Text;
using System.Windows;

namespace WelmeLio.Core.Text
{
    public static class Functions
    {
        private const string StartMarker = "<!--StartFragment-->";
        private const string EndMarker = "<!--EndFragment-->";
        private const string HeaderFormat = "Version:0.9\r\nStartHTML:{0:D10}\r\nEndHTML:{1:D10}\r\nStartFragment:{2:D10}\r\nEndFragment:{3:D10}\r\n";

        /// <summary>
        /// Adds <paramref name="html"/> to <paramref name="dataObject"/> as <see cref="DataFormats.Html"/>:
        /// a page's body (or the text, put in a page) is marked as the fragment, and the header gives
        /// the UTF-8 byte offsets of the page and the fragment.
        /// </summary>
        public static void CopyHtmlToDataObject(IDataObject dataObject, string html)
        {
            html = html ?? string.Empty;
            string page;
            int bodyStart = html.IndexOf("<body", StringComparison.OrdinalIgnoreCase);
            int bodyOpenEnd = bodyStart < 0 ? -1 : html.IndexOf('>', bodyStart);
            int bodyEnd = html.LastIndexOf("</body", StringComparison.OrdinalIgnoreCase);
            if (bodyOpenEnd >= 0 && bodyEnd > bodyOpenEnd)
                page = html.Substring(0, bodyOpenEnd + 1) + StartMarker + html.Substring(bodyOpenEnd + 1, bodyEnd - bodyOpenEnd - 1) + EndMarker + html.Substring(bodyEnd);
            else
                page = "<html><body>" + StartMarker + html + EndMarker + "</body></html>";

            int headerLength = Encoding.UTF8.GetByteCount(string.Format(CultureInfo.InvariantCulture, HeaderFormat, 0, 0, 0, 0));
            int fragmentStart = headerLength + Encoding.UTF8.GetByteCount(page.Substring(0, page.IndexOf(StartMarker, StringComparison.Ordinal) + StartMarker.Length));
            int fragmentEnd = headerLength + Encoding.UTF8.GetByteCount(page.Substring(0, page.IndexOf(EndMarker, StringComparison.Ordinal)));
            int pageEnd = headerLength + Encoding.UTF8.GetByteCount(page);
            string header = string.Format(CultureInfo.InvariantCulture, HeaderFormat, headerLength, pageEnd, fragmentStart, fragmentEnd);
            dataObject.SetData(DataFormats.Html, header + page);
        }
    }
}
