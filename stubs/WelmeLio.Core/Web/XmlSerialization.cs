// Stand-in for the vendor framework WelmeLio.Core (not available): escaping of text for XML
// content and attribute values.
using System.Text;

namespace WelmeLio.Core.WEB.Common
{
    public static class XmlSerialization
    {
        /// <summary>Escapes &amp; &lt; &gt; &quot; and &apos;, and drops characters XML cannot hold; null gives empty text.</summary>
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
                    default:
                        if (value >= 0x20 || value == '\t' || value == '\n' || value == '\r')
                            result.Append(value);
                        break;
                }
            }
            return result.ToString();
        }
    }
}
