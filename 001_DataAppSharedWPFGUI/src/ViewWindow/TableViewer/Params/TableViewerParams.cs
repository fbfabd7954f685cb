/*
 * Carries the settings a table viewer is opened with: table name, source table, configuration,
 * gestures path and an optional save callback. The properties are plain unchecked setters.
 * LoadGestures passes the stored path to GestureMacros, and SaveTable forwards a report source to
 * the callback.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Commands;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

using System;
using System.Windows;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Params
{
    public class TableViewerParams
    {
        private string _tableName;
        private Table _dataSource;

        private IConfiguration _configuration;
        private string _gesturesPath;
        /// <summary>
        /// Optional; it stays null unless SaveFunction is assigned.
        /// </summary>
        private Func<IReportSource, bool> _funcSaveTable;


        public TableViewerParams()
        {

        }

        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }

        public Table DataSource
        {
            get
            {
                return _dataSource;
            }
            set
            {
                _dataSource = value;
            }
        }

        public IConfiguration Configuration
        {
            get
            {
                return _configuration;
            }
            set
            {
                _configuration = value;
            }
        }
        public Func<IReportSource, bool> SaveFunction
        {
            get
            {
                return _funcSaveTable;
            }
            set
            {
                _funcSaveTable = value;
            }
        }


        public string GesturesPath
        {
            get
            {
                return _gesturesPath;
            }
            set
            {
                _gesturesPath = value;
            }
        }

        /// <summary>
        /// A path left null or empty makes this a no-op, because GestureMacros returns early for
        /// it.
        /// </summary>
        internal void LoadGestures()
        {
            GestureMacros.LoadGestures(_gesturesPath);
        }

        internal bool SaveTable(IReportSource tableSave)
        {
            // Without a save function the save counts as failed and returns false instead of
            // throwing.
            if (_funcSaveTable == null)
            {
                return false;
            }

            // The callback's own result is returned as it is.
            return _funcSaveTable(tableSave);

        }
    }
}
