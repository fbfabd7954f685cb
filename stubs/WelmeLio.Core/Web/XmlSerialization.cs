// Stand-in for the vendor framework WelmeLio.Core (not available): escaping of text for XML
// content and attribute values.
using System.Text;

namespace WelmeLio.Core.WEB.Common
{
    public static class XmlSerialization
    {
        /// <summary>
        /// Escapes &amp; &lt; &gt; &quot; and &apos;, writes tab and line breaks as character references
        /// (an attribute value keeps them only so), and drops characters XML cannot hold; null gives
        /// empty text.
        /// </summary>
        public static string EncodeXmlString(string text)
        {
            if (string.IsNullOrEmpty(text))
                return string.Empty;
            var result = new StringBuilder(text.Length + 16);
            foreach (char value in text)
            {
                switch (value)
                {
                    case '&': result.Append("&amp;"); break;
                    case '<': result.Append("&lt;"); break;
                    case '>': result.Append("&gt;"); break;
                    case '"': result.Append("&quot;"); break;
                    case '\'': result.Append("&apos;"); break;
                    case '\t': case '\n': case '\r': result.Append("&#").Append((int)value).Append(';'); break;
                    default:
                        if (value >= 0x20)
                            result.Append(value);
                        break;
                }
            }
            return result.ToString();
        }
    }
}
