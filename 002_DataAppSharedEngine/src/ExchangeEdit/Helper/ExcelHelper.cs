/*
 * Strips a sheet name of the listed punctuation and control characters and caps its length,
 * returning an empty string for null or empty input.
 */
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Helper
{
    public static class ExcelHelper
    {
        public static string CleanSheetName(string sheetName)
        {
            if (string.IsNullOrEmpty(sheetName)) return string.Empty;

            StringBuilder sb = new StringBuilder();

            char[] invalidExcelSheetChars =
                [
                    '?', '*', '.', '\"', '/', '\\', '[', ']', ':', ';', '|', '=', ','
                ];

            foreach (char c in sheetName)
            {
                bool bIsInvlalid = false;
                foreach (char ci in invalidExcelSheetChars)
                {
                    if (c == ci)
                    {
                        bIsInvlalid = true;
                        break;
                    }
                }

                if (!bIsInvlalid && !char.IsControl(c))
                {
                    sb.Append(c);
                }
               
                // The check runs after each append, so the loop stops once the name reaches 31
                // characters; a 40-character valid name yields its first 31.
                if(sb.Length > 30)
                {
                    break;
                }
            }
            return sb.ToString();
        }
    }
}
