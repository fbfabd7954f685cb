/*
 * Reads an array of typed objects from a clipboard data object, taking the JSON from a
 * caller-named private format first and from plain text otherwise.
 */
using System;
using System.Text;
using System.Windows;

using JSON = WelmeLio.Core.Text.Serialisation.JSON.JSON;

namespace DataApp.Shared.WPFGUI.Macro
{
    public class InteractiveExchangeShared
    {

        public static bool HasExchangeData(IDataObject dataObject, string localFormat)
        {
            if (string.IsNullOrEmpty(localFormat)) { return false; }
            if (dataObject != null && dataObject.GetDataPresent(localFormat)) { return true; }
            return false;
        }
        /// <summary>
        /// Returns null when there is no data object, no usable JSON, JSON whose top level is not
        /// an array, or a COM error from the clipboard; other exceptions reach the caller. Array
        /// elements that are not T come back as null slots, so a decoded array of three with one
        /// foreign item yields three entries, one of them null.
        /// </summary>
        public static T[] StartExchange<T>(IDataObject dataObject, string localFormat)
            where T : class
        {
            if (dataObject == null) { return null; }
            try
            {
                string strJSON = null;
                if (dataObject.GetDataPresent(localFormat))
                {
                    if (dataObject.GetData(localFormat) is byte[] bytes)
                    {
                        strJSON = Encoding.UTF8.GetString(bytes);
                    }
                }
                if (string.IsNullOrEmpty(strJSON) && dataObject.GetDataPresent(DataFormats.Text))
                {
                    strJSON = dataObject.GetData(DataFormats.Text) as string;
                }
                if (!string.IsNullOrEmpty(strJSON))
                {
                    object[] decoded = JSON.Decode(strJSON) as object[];
                    if (decoded != null)
                    {
                        return Array.ConvertAll(decoded, input => input as T);
                    }
                }
            }
            catch (System.Runtime.InteropServices.COMException)
            {
            }
            return null;
        }
    }
}
