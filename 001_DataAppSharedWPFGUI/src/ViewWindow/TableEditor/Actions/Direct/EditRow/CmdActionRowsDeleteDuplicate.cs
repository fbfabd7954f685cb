/*
 * Removes each row whose content equals an earlier row, keeping the first of each group. Rows are
 * compared as RowCompRef values over a RowAccessor that covers all columns and carries MatchCase,
 * IgnoreSymbols and the current culture. A HashSet finds repeats in one pass. The scan runs before
 * the capture starts, so only the block removal is recorded, and the number removed is reported in
 * ResultMessage.
 */
using System.Collections.Generic;
using System.Linq;

using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.RowManipulation;

using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using System.Globalization;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.EditRow
{
  public class CmdActionRowsDeleteDuplicate : CmdActionBase
  {
    public CmdActionRowsDeleteDuplicate()
    {
      // By default neither option is set; both are passed to the RowAccessor.
      MatchCase = false;
      IgnoreSymbols = false;
    }

    public bool MatchCase { get; set; }

    public bool IgnoreSymbols { get; set; }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      var dataView = context.Document.DataView;
      CellSelection selection = context.Presenter.Selection;

      HashSet<RowCompRef> set = new HashSet<RowCompRef>();

      int x;
      int max;
      RowAccessor access;
      RowCompRef rc;
      Row row;
      List<Row> removeList = new List<Row>();
      var culture = CultureInfo.CurrentCulture;

      // Every column is handed to the accessor, not only the selected ones.
      access = new RowAccessor(dataView.Columns.ToArray(), MatchCase, IgnoreSymbols, culture);

      // With zero rows max is -1, the loop does not run and the message reads 0 rows removed.
      for (x = 0, max = dataView.Rows.Count - 1; x <= max; x++)
      {
        row = dataView.Rows[x];
        rc = new RowCompRef(access, row);
        // Example: rows A, B, A, A keep rows 0 and 1, while rows 2 and 3 go to removeList and the
        // message reads 2 rows removed.
        if (set.Contains(rc))
        {
          removeList.Add(row);
        }
        else
        {
          set.Add(rc);
        }
      }

      dataView.Source.BeginCapture();

      // Removal waits until the scan ends, so the indexes used by the loop do not shift under it.
      dataView.Rows.RemoveBlock(removeList);

      ResultMessage = $"{removeList.Count} rows removed";

      return new ActionCaptureGridChange(this, context, selection, dataView.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
      return context.Document.DataView.Rows.Count > 0;
    }
  }
}
