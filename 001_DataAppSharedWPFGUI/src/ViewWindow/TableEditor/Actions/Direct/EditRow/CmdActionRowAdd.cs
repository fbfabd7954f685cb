/*
 * Inserts blank rows, or copies of selected rows, before or after the selection or at the end of
 * the view, then selects the new rows and moves to them. As many rows are inserted as the
 * selection is high, at least one, while appending inserts one. The insertion runs inside a source
 * capture, so the grid change can be undone.
 */
using System;

using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.ReportStore;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Constant;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.EditRow
{
  public class CmdActionRowAdd : CmdActionBase
  {
    public CmdActionRowAdd()
    {
      StructureChange = true;
    }

    /// <summary>
    /// When true, rows are copied starting at the selection's top row instead of created empty.
    /// </summary>
    public bool Copy { get; set; }

    public override ActionCapture Execute(ActionContext context, object objParams)
    {
      if (!CanExecute(context, objParams))
      {
        return null;
      }

      ViewTable dataView = context.Document.DataView as ViewTable;
      CellSelection selection = context.Presenter.Selection;

      // Placement comes from the parameter, BeforePosition when none is given.
      CellPlacement placement = objParams.GetParameter<CellPlacement>(CellPlacement.BeforePosition);
      int selRowIndex = -1;
      // A selection three rows high inserts three rows; a height of zero still inserts one.
      int useCount = Math.Max(1, selection.Bounds.Height);

      if (selection.IsColumns() && !selection.IsRows())
      {
        if (Copy) return null;

        placement = CellPlacement.Append;
      }

      switch (placement)
      {
        case CellPlacement.BeforePosition:
          selRowIndex = selection.Bounds.TopRow;
          break;
        case CellPlacement.AfterPosition:
          // Example: rows 4 to 6 selected give index 7, the row right after the block.
          selRowIndex = selection.Bounds.BottomRow + 1;
          break;
        case CellPlacement.Append:
          {
            selRowIndex = dataView.Rows.Count;
            useCount = 1;
            break;
          }

      }

      // An index outside the rows, such as one past the last row or the -1 left when no case
      // matched, becomes Rows.Count, the end of the view.
      selRowIndex = dataView.Rows.IsIndexInRange(selRowIndex) ? selRowIndex : dataView.Rows.Count;

      dataView.Source.BeginCapture();

      int index;
      if (Copy)
      {
        index = dataView.Rows.InsertCopy(selection.Bounds.TopRow, selRowIndex, useCount);
      }
      else
      {
        index = dataView.Rows.InsertNew(selRowIndex, useCount);
      }

      // A result of -1 skips moving the selection, but the capture is still returned.
      if (index != -1)
      {
        // Example: selRowIndex 7 and useCount 3 select rows 7 to 9 across the column span selected
        // before.
        CellRect rect = new CellRect(selRowIndex, selRowIndex + useCount - 1, selection.Bounds.LeftColumn, selection.Bounds.RightColumn);
        context.Presenter.SelectCells(rect);
        context.Presenter.GotoRow(index);
      }

      return new ActionCaptureGridChange(this, context, selection, dataView.Source.EndCapture());
    }

    public static bool CanExecute(ActionContext context, object objParams)
    {
      // Selections that IsColumns reports are refused; every other one is allowed, an empty one
      // included.
      if (context.Presenter.Selection.IsColumns())
      {
        return false;
      }

      return true;
    }
  }
}
