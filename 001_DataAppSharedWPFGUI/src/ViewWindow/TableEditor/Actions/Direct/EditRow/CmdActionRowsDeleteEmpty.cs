/*
 * Removes each row that the RowAccessor judges empty across all columns of the view and reports
 * how many were removed. Rows are collected in a read-only pass, then removed together inside a
 * source capture so the removal can be undone.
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
  public class CmdActionRowsDeleteEmpty : CmdActionBase
  {
    public CmdActionRowsDeleteEmpty()
    {
      // Both options only reach the RowAccessor; whether they change IsRowEmpty is up to the
      // accessor.
      MatchCase = false;
      IgnoreSymbols = false;
    }

    public bool MatchCase { get; set; }

    public bool IgnoreSymbols { get; set; }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      var dataView = context.Document.DataView;
      CellSelection selection = context.Presenter.Selection;

      int x;
      int max;
      RowAccessor access;
      Row row;
      List<Row> removeList = new List<Row>();
      var culture = CultureInfo.CurrentCulture;

      access = new RowAccessor(dataView.Columns.ToArray(), MatchCase, IgnoreSymbols, culture);

      // With zero rows max is -1, the loop does not run and the message reads 0 rows removed.
      for (x = 0, max = dataView.Rows.Count - 1; x <= max; x++)
      {
        row = dataView.Rows[x];
        // Example: of five rows where rows 1 and 3 are empty, both are listed and then removed in
        // one block.
        if (access.IsRowEmpty(row))
        {
          removeList.Add(row);
        }
      }

      // The capture begins after the scan, so it records only the removal.
      dataView.Source.BeginCapture();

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
