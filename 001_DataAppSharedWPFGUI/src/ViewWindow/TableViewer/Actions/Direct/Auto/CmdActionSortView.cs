/*
 * Sorts the table's data view by one column. The column index comes from the action parameter, or
 * else from ColumnIndex. AddColumn chooses whether the column is combined into the current sort
 * with += or with %= before the rows are sorted again.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Auto
{
    public class CmdActionSortView : CmdActionBase
    {
        public CmdActionSortView() : base()
        {

        }

        public int ColumnIndex { get; set; }
        public bool AddColumn {  get; set; }

        public override void Execute(ActionContext context, object objParams)
        {
            var dataView = context.Document.DataView;

            // A given parameter wins; otherwise the stored ColumnIndex is the fallback. The result
            // is written back, so a later call without a parameter reuses the same column.
            ColumnIndex = objParams.GetParameter<int>(ColumnIndex);
            // An index out of range, for example -1 or Columns.Count, leaves the sort unchanged.
            if(dataView.Columns.IsIndexInRange(ColumnIndex))
            {
                var col = dataView.Columns[ColumnIndex];
                if (AddColumn)
                {
                    dataView.Rows.Sort += col;
                }
                else
                {
                    dataView.Rows.Sort %= col;
                }
                dataView.Rows.ApplySort(false);
            }
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            var dataView = context?.Document?.DataView;
            if (dataView == null)
            {
                return false;
            }
            return true; 
        }
    }
}
