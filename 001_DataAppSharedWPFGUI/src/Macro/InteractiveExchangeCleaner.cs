/*
 * Puts clean rules on the clipboard as JSON, both as plain text and as UTF-8 bytes under
 * ClipboardFormatCleaner. It reads them back through InteractiveExchangeShared, which prefers the
 * private format and falls back to text.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.Logging;
using System.ComponentModel;
using System.Text;
using System.Windows;
using JSON = WelmeLio.Core.Text.Serialisation.JSON.JSON;


namespace DataApp.Shared.WPFGUI.Macro
{
    public class InteractiveExchangeCleaner
    {
        public const string ClipboardFormatCleaner = "Cleaner.json.exchange";

        /// <summary>
        /// Reports true whether or not encoding produced any JSON; with empty output an empty data
        /// object still replaces the clipboard contents.
        /// </summary>
        public static bool ToClipBoard(CleanRule_Base[] document)
        {
            IDataObject dataObject = new DataObject();

            string strJSONClean = JSON.Encode(document);
            if (!string.IsNullOrEmpty(strJSONClean))
            {
                dataObject.SetData(DataFormats.Text, strJSONClean);
                dataObject.SetData(ClipboardFormatCleaner, Encoding.UTF8.GetBytes(strJSONClean));
            }

            ClipboardHelper.SetDataObjectSafe(dataObject, false);
            return true;
        }

        public static CleanRule_Base[] CleanersFromClipBoard()
        {
            return InteractiveExchangeShared.StartExchange<CleanRule_Base>(Clipboard.GetDataObject(), ClipboardFormatCleaner);
        }
        /// <summary>
        /// Checks only the private format, so JSON held merely as text answers false here even
        /// though CleanersFromClipBoard could still read it.
        /// </summary>
        public static bool HasCleanerClipboardData()
        {
            try
            {
                return InteractiveExchangeShared.HasExchangeData(Clipboard.GetDataObject(), ClipboardFormatCleaner);
            }
            catch
            {
            }
            return false;
        }

    }
}
