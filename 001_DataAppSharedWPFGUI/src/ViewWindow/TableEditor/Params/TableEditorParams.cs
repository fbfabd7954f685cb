/*
 * Carries the settings a table editor window is opened with: the table to edit, its display name,
 * a close-without-asking flag, an exchange configuration, a gestures path and a caller-supplied
 * save callback. The editor view model reads these properties when it receives this object and
 * calls the two internal helpers, one to load gesture macros from the path and one to hand the
 * edited source to the callback.
 */
using System;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Commands;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params
{
    public class TableEditorParams 
    {
        string? _tableName;
        bool _silentClose;
        Table? _dataSource;
        DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration? _configuration;

        string? _gesturesPath;

        Func<IReportSource, bool>? _funcSaveTable;

        public TableEditorParams()
        {
        }

        public string? TableName
        {
            get => _tableName;
            set => _tableName = value;
        }
        public bool SilentClose
        {
            get => _silentClose;
            set => _silentClose = value;
        }

        public Table? DataSource
        {
            get => _dataSource;
            set => _dataSource = value;
        }

        public DataApp.Shared.Engine.ExchangeEdit.Interface.IConfiguration? Configuration
        {
            get => _configuration;
            set => _configuration = value;
        }

        public Func<IReportSource, bool>? SaveFunction
        {
            get => _funcSaveTable;
            set => _funcSaveTable = value;
        }

        public string? GesturesPath
        {
            get => _gesturesPath;
            set => _gesturesPath = value;
        }

        #region Internal Methods

        internal void LoadGestures()
        {
            GestureMacros.LoadGestures(_gesturesPath);
        }

        /// <summary>
        /// Returns false when no save callback was set, so callers treat a missing callback like a
        /// failed save; otherwise the callback's own result is passed through unchanged.
        /// </summary>
        internal bool SaveTable(IReportSource tableSave)
        {
            if (_funcSaveTable == null)
                return false;

            return _funcSaveTable(tableSave);
        }

        #endregion Internal Methods
    }
}
