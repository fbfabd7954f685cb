/*
 * Moves cell blocks between copy and paste by writing them to a single file under TempDataPath and
 * reading them back. The system clipboard carries only that file's path, stored under the
 * CellBlockFormat name and read back by GetCellBlockPath. Three nullable flags cache whether the
 * clipboard holds cell data, text or HTML. Each Have method fills its flag on first query, and
 * CheckClipboardData clears all three, which SaveCellBlock and LoadCellBlock both call before
 * returning.
 */
using System;
using System.IO;
using System.Windows;

using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;


namespace DataApp.Shared.WPFGUI.Macro
{
    public static class ClipboardManager
    {
        #region Fields
        const string _cachedDataClassString = "Clipboard Data";

        /// <summary>
        /// Null means not yet checked; a value stays until CheckClipboardData resets it.
        /// </summary>
        static bool? _bHaveClipboardData = null;
        static bool? _bHaveClipboardText = null;
        static bool? _bHaveClipboardHTML = null;

        static string _strTempDataPath = null;
        #endregion 

        #region Constants
        public const string CellBlockFormat = "TextStoreEditable.CellBlock";
        #endregion 

        #region Data Cache Methods
        /// <summary>
        /// Writes the block to ClipData.bin, replacing any earlier copy, and returns that path even
        /// if every attempt failed. General errors are logged and retried up to ten times. A
        /// missing folder is recreated and the write retried without using up a try, while a folder
        /// that cannot be created ends the loop at once.
        /// </summary>
        public static string SaveCellBlock(CellBlock cellSave)
        {
            string strFilePath = $"{TempDataPath}{Path.DirectorySeparatorChar}ClipData.bin";
            int nRetry = 10;
            do
            {
                try
                {
                    // File.Delete does not fail on a missing file but throws
                    // DirectoryNotFoundException when the folder is gone, which the handler below
                    // turns into a repair.
                    File.Delete(strFilePath);
                    CellBlock.ToFile(strFilePath, cellSave);
                    nRetry = 0;
                }
                catch (DirectoryNotFoundException)
                {
                    if (!TryRepairPath()) { nRetry = 0; }
                }
                catch (System.Exception ex)
                {
                    AppLog.Output.WriteError("Saving cell block", _cachedDataClassString, ex);
                    nRetry--;
                }
            } while (nRetry > 0);
            CheckClipboardData();
            return strFilePath;
        }
        /// <summary>
        /// Returns null when the file or folder is missing or after ten failed attempts; only
        /// unexpected errors are logged and retried. A missing folder is recreated for later saves,
        /// but this load still returns null.
        /// </summary>
        public static CellBlock LoadCellBlock(string strBlockPath, bool bNewIDs)
        {
            CellBlock cellBlock = null;
            int nRetry = 10;
            do
            {
                try
                {
                    cellBlock = CellBlock.FromFile(strBlockPath, bNewIDs);
                    nRetry = 0;
                }
                catch (FileNotFoundException)
                {
                    nRetry = 0;
                }
                catch (DirectoryNotFoundException)
                {
                    TryRepairPath();
                    nRetry = 0;
                }
                catch (System.Exception ex)
                {
                    AppLog.Output.WriteError("Loading cell block", _cachedDataClassString, ex);
                    nRetry--;
                }
            } while (nRetry > 0);
            CheckClipboardData();
            return cellBlock;
        }

        /// <summary>
        /// Yields the path stored under CellBlockFormat, or null if that data is not a string.
        /// Returns an empty string when the format is absent or the clipboard throws.
        /// </summary>
        public static string GetCellBlockPath()
        {
            try
            {
                if (Clipboard.ContainsData(ClipboardManager.CellBlockFormat))
                {
                    return Clipboard.GetData(ClipboardManager.CellBlockFormat) as string;
                }
            }
            catch (Exception)
            {
            }
            return string.Empty;
        }

        public static bool HaveClipboardData()
        {
            if (!_bHaveClipboardData.HasValue)
            {
                try
                {
                    // True for either a pasted cell block or plain text; if the clipboard throws,
                    // false is cached until the next reset.
                    _bHaveClipboardData = Clipboard.ContainsData(ClipboardManager.CellBlockFormat) || Clipboard.ContainsText();
                }
                catch (Exception)
                {
                    _bHaveClipboardData = false;
                }
            }
            return _bHaveClipboardData.Value;
        }
        public static bool HaveClipboardText()
        {
            if (!_bHaveClipboardText.HasValue)
            {
                try
                {
                    _bHaveClipboardText = ClipboardHelper.HasText();
                }
                catch (Exception)
                {
                    _bHaveClipboardText = false;
                }
            }
            return _bHaveClipboardText.Value;
        }
        public static bool HaveClipboardHTML()
        {
            if (!_bHaveClipboardHTML.HasValue)
            {
                try
                {
                    _bHaveClipboardHTML = ClipboardHelper.HasHTML();
                }
                catch (Exception)
                {
                    _bHaveClipboardHTML = false;
                }
            }
            return _bHaveClipboardHTML.Value;
        }
        public static void CheckClipboardData()
        {
            _bHaveClipboardData = null;
            _bHaveClipboardText = null;
            _bHaveClipboardHTML = null;
        }

        public static string TempDataPath
        {
            get { return _strTempDataPath; }
            set { _strTempDataPath = value; }
        }
        /// <summary>
        /// Creates TempDataPath if needed and reports whether it exists afterwards; any exception
        /// yields false.
        /// </summary>
        private static bool TryRepairPath()
        {
            try
            {
                if (!Directory.Exists(TempDataPath))
                {
                    Directory.CreateDirectory(TempDataPath);
                }
                return Directory.Exists(TempDataPath);
            }
            catch(Exception)
            {
            }
            return false;
        }
        #endregion
    }
}
