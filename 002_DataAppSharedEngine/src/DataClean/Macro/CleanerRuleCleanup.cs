/*
 * Prunes a rule set so that only runnable, connected rules remain. Rules reporting they are not
 * executable are dropped first. Then every operator whose selector IDs match no remaining selector
 * is removed.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean.Macro
{
    public static class CleanerRuleCleanup
    {
        public static void CleanUp(this DataCleanRules dataCleaner)
        {
            // The order matters: a selector removed as not executable must be gone before the
            // orphan pass, so that the operators pointing at it are removed too.
            dataCleaner.RemoveNotExecutable();
            dataCleaner.RemoveOrphaned();
        }

        static void RemoveNotExecutable(this DataCleanRules dataCleaner)
        {
            dataCleaner.ColumnSelectors.Remove(rule => !rule.IsExecutable);
            dataCleaner.RowSelectors.Remove(rule => !rule.IsExecutable);
            dataCleaner.ColumnOperators.Remove(rule => !rule.IsExecutable);
            dataCleaner.RowOperators.Remove(rule => !rule.IsExecutable);
            dataCleaner.CellOperators.Remove(rule => !rule.IsExecutable);
        }

        static void RemoveOrphaned(this DataCleanRules dataCleaner)
        {
            // The ID sets are taken after the first pass, so they hold only the surviving
            // selectors.
            HashSet<Guid> columnSelectors = new HashSet<Guid>(dataCleaner.ColumnSelectors.Select(sel => sel.ID));
            HashSet<Guid> rowSelectors = new HashSet<Guid>(dataCleaner.RowSelectors.Select(sel => sel.ID));

            dataCleaner.ColumnOperators.Remove(rule => !columnSelectors.Contains(rule.SelectorID));
            dataCleaner.RowOperators.Remove(rule => !rowSelectors.Contains(rule.SelectorID));
            // A cell operator needs both its column and its row selector present; if either is
            // missing, the operator is removed.
            dataCleaner.CellOperators.Remove(rule => !columnSelectors.Contains(rule.ColumnSelectorID) || !rowSelectors.Contains(rule.RowSelectorID));
        }
    }
}
