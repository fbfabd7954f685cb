/*
 * Holds string keys for the edit exchange. DocumentName has no hyphen, while the other two keys
 * match the text of the exchange keys of the same names.
 */
using System;
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Constant
{
    public static class ValueCode
    {
        public const String DocumentName = "DocumentName";
        public const String TextEncoding = "Text-Encoding";
        public const String LinesSkipped = "Lines-Skipped";
    }
}
