/*
 * Holds string keys for exchange settings, written as hyphenated names. TextEncoding and
 * LinesSkipped have the same text as the matching constants in the ExchangeEdit ValueCode class.
 */
using System;
using System.Text;

namespace DataApp.Shared.Engine.Exchange.Constant
{
    public static class ValueCode
    {
        public const String PreviewMode = "Preview-Mode";
        public const String PreviewResult = "Preview-Result";
        public const String SourceSchema = "Source-Schema";
        public const String SourceName = "Source-Name";
        public const String RequiredEncoding = "Required-Encoding";
        public const String TextEncoding = "Text-Encoding";
        public const String LinesSkipped = "Lines-Skipped";
        public const String IncludeHeader = "Include-Header";
    }
}
