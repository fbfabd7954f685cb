/*
 * Connects a view's column widths to a grid model: the constructor registers the bridge as the
 * view's width container, reads and writes go to the grid model by the column's position in the
 * view's Columns list, and SyncViewWidth pushes a width back into the view's own column list.
 */
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataApp.Shared.WPFGUI.Shared
{
    public class GridViewWidthBridge: IColumnWidthContainer
    {
        private readonly IFastGridModel _fastGridModel;
        private readonly View _dataSource;

        public GridViewWidthBridge(IFastGridModel fastGridModel, View dataSource)
        {
            _fastGridModel = fastGridModel;
            _dataSource = dataSource;
            // Registration happens in the constructor, so the view routes width requests here as
            // soon as the bridge exists.
            _dataSource.ViewColumns.ColumnWidths = this;
        }

        public int MinColumnWidth { get; set; }
        public int MaxColumnWidth { get; set; }

        public int? GetGridWidth(Column column)
        {
            int intIndex = _dataSource.Columns.IndexOf(column);
            // A column not in the view's Columns gives null rather than a width.
            if (intIndex != -1)
            {
                return (int)_fastGridModel.GetColumnWidth(intIndex);
            }
            return null;
        }

        public IEnumerable<int?> GetGridWidths()
        {
            for (int i = 0; i < _dataSource.Columns.Count; i++)
            {
                Column column = _dataSource.Columns[i];
                int intIndex = _dataSource.Columns.IndexOf(column);
                if (intIndex != -1) yield return (int)_fastGridModel.GetColumnWidth(intIndex);
                else yield return null;
            }
        }

        public bool SetGridWidth(Column column, int intWidth)
        {
            int intIndex = _dataSource.Columns.IndexOf(column);
            if (intIndex != -1)
            {
                return _fastGridModel.SetColumnWidth(intIndex, intWidth);
            }
            return false;        
        }

        public bool SetGridWidths(IEnumerable<Column> columns, int intWidth)
        {            
            // Widths here are keyed by column ID rather than position, and every listed column
            // gets the same width; duplicate IDs make ToDictionary throw, and an empty list
            // returns false without touching the grid model.
            Dictionary<uint, double> kvColumnWidth = columns.ToDictionary(item => item.ID, item => (double)intWidth);
            if (kvColumnWidth.Count > 0)
            {
                return _fastGridModel.SetColumnsWidth(kvColumnWidth);
            }
            return false;
        }

        public bool SyncViewWidth(Column column, int intWidth)
        {
            // Looks the column up in ViewColumns, not Columns, and updates the width stored there.
            int intIndex = _dataSource.ViewColumns.IndexOf(column);
            if (intIndex != -1)
            {                
                return _dataSource.ViewColumns.UpdateColumnWidth(intIndex, intWidth);
            }
            return false;
        }
    }
}
