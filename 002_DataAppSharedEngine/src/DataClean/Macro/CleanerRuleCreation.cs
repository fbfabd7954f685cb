/*
 * Helpers that attach selectors to a cell operation. Each checks whether the cell rule still has
 * an empty selector ID. If so, it points the rule at a suitable selector from the set: the first
 * select-all row or column selector, or a column-list selector with the same column names. When no
 * list selector matches, one is created and added. An ID that is already set is never changed, and
 * each helper returns the rule set so calls can be chained.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.Engine.DataClean.Macro
{
    public static class CleanerRuleCreation
    {
        public static DataCleanRules CheckRowSelectorAll(this DataCleanRules dataCleaner, RuleOperationCell_Base cellRule)
        {
            if (cellRule.RowSelectorID == Guid.Empty)
            {
                // If the set holds no select-all row selector, the ID stays Guid.Empty.
                var rowSelector = dataCleaner.RowSelectors.FirstOrDefault(sel => sel is RuleSelectionRow_All);
                if (rowSelector != null)
                {
                    cellRule.RowSelectorID = rowSelector.ID;
                }
            }

            return dataCleaner;
        }

        public static DataCleanRules CheckColumnSelectorAll(this DataCleanRules dataCleaner, RuleOperationCell_Base cellRule)
        {
            if (cellRule.ColumnSelectorID == Guid.Empty)
            {
                // If the set holds no select-all column selector, the ID stays Guid.Empty.
                var columnSelector = dataCleaner.ColumnSelectors.FirstOrDefault(sel => sel is RuleSelectionColumn_All);
                if (columnSelector != null)
                {
                    cellRule.ColumnSelectorID = columnSelector.ID;
                }
            }

            return dataCleaner;
        }

        public static DataCleanRules CheckColumnSelectorList(this DataCleanRules dataCleaner, RuleOperationCell_Base cellRule, List<string> columnNames)
        {
            if (cellRule.ColumnSelectorID == Guid.Empty)
            {
                // The first list selector covering the same names wins, and later equal ones are
                // ignored.
                foreach (RuleSelectionColumn_List selector in dataCleaner.ColumnSelectors.Where(sel => sel is RuleSelectionColumn_List).Cast<RuleSelectionColumn_List>())
                {
                    if (selector.IsSelectorMatch(columnNames))
                    {
                        cellRule.ColumnSelectorID = selector.ID;
                        break;
                    }
                }
            }

            // The ID is still empty here only when no list selector matched, so a new one is
            // created, added to the set, and its ID is taken.
            if (cellRule.ColumnSelectorID == Guid.Empty)
            {
                var selector = dataCleaner.CreateSelector(columnNames);
                cellRule.ColumnSelectorID = selector.ID;
            }

            return dataCleaner;
        }

        static RuleSelectionColumn_List CreateSelector(this DataCleanRules dataCleaner, List<string> columnNames)
        {
            RuleSelectionColumn_List dataSelector = new RuleSelectionColumn_List();
            foreach (var columnName in columnNames)
            {
                // Markers are exact-name and case-insensitive, the only kind IsSelectorMatch
                // counts, so a later call with the same names reuses this selector; names City and
                // Zip give the name "Columns: City, Zip".
                dataSelector.Columns.Add(new ColumnMarker() { ColumnName = columnName, ColumnType = ColumnMarker.NameCompareType.Equal, MatchCase = false });
            }
            dataSelector.Name = "Columns: " + string.Join(", ", columnNames);
            dataCleaner.ColumnSelectors.Add(dataSelector);

            return dataSelector;
        }

        static bool IsSelectorMatch(this RuleSelectionColumn_List columnSelection, List<string> columnNames)
        {
            if (columnSelection == null)
            {
                return false;
            }

            // The raw marker count must equal the name count; markers that are not
            // case-insensitive exact-name markers are left out of the set below, which then
            // usually fails the size test.
            if (columnSelection.Columns.Count != columnNames.Count)
            {
                return false;
            }

            // Both sets compare with the current culture ignoring case, so duplicates that fold
            // together change the count: markers Name and Email match the names email and NAME,
            // while the names a and A collapse to one and fail against two markers.
            HashSet<string> markers = new HashSet<string>(columnSelection.Columns.Where(sel => sel.ColumnType == ColumnMarker.NameCompareType.Equal && sel.MatchCase == false).Select(sel => sel.ColumnName), StringComparer.CurrentCultureIgnoreCase);
            HashSet<string> columns = new HashSet<string>(columnNames, StringComparer.CurrentCultureIgnoreCase);

            if (markers.Count != columns.Count)
            {
                return false;
            }

            return markers.SetEquals(columns);
        }
    }
}
