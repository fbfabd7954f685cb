/*
 * Extension methods that turn a lookup collection into a two-column text table and back, so
 * key/value pairs can be edited as a grid.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Helper;

public static class LookupItemHelper
{
  public static Table ToTable(this LookupItemCollection lookupItems, string keyName, string valueName)
  {
    Table retVal = new();

    // Both columns are defined between BeginEdit and EndEdit, before any row is created.
    retVal.Columns.BeginEdit();
    retVal.Columns.Add(keyName, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType.Variable);
    retVal.Columns.Add(valueName, WelmeLio.Core.TextTable.Storage.TextStoreEditable.Constant.TextType.Variable);
    retVal.Columns.EndEdit();

    // A null collection still yields a table with the two named columns and no rows.
    if (lookupItems is not null)
    {
      WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row row;
      foreach (LookupItem lookup in lookupItems)
      {
        row = retVal.CreateRow();
        row[0] = lookup.Key;
        row[1] = lookup.Value;
        retVal.Rows.Add(row);
      }
    }

    return retVal;
  }

  /// <summary>
  /// Reads column 0 as the key and column 1 as the value, matching the layout ToTable writes.
  /// Produces one item per row, in row order.
  /// </summary>
  public static LookupItemCollection FromTable(this IReportSource tableFill)
  {
    LookupItemCollection retVal = new();

    foreach (WelmeLio.Core.TextTable.Storage.TextStoreEditable.Row row in tableFill.Rows)
    {
      retVal.Add(new LookupItem(row[0], row[1]));
    }

    return retVal;
  }
}
