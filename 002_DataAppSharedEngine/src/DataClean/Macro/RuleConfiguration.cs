/*
 * Fills in missing selector links on a cell operation rule, using the selectors of a rule set.
 * Each Check method acts only when the rule's selector ID is Guid.Empty. The All variants point
 * the rule at the first existing all-rows or all-columns selector and leave the ID empty if there
 * is none. The List variant reuses a column-list selector that names the same columns, or else
 * creates and registers a new one. All of them return the rule set for chaining.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;

namespace DataApp.Shared.Engine.DataClean.Macro
{
    public static class RuleConfiguration
    {
        public static DataCleanRules CheckRowSelectorAll(this DataCleanRules dataCleaner, RuleOperationCell_Base cellRule)
        {
            if (cellRule.RowSelectorID == Guid.Empty)
            {
                RuleSelectionRow_Base rowSelector_All = dataCleaner.RowSelectors.FirstOrDefault(sel => sel is RuleSelectionRow_All);

                if (rowSelector_All != null)
                {
                    cellRule.RowSelectorID = rowSelector_All.ID;
                }
            }

            return dataCleaner;
        }

        public static DataCleanRules CheckColumnSelectorAll(this DataCleanRules dataCleaner, RuleOperationCell_Base cellRule)
        {
            if (cellRule.ColumnSelectorID == Guid.Empty)
            {
                RuleSelectionColumn_Base selectionColumn_All = dataCleaner.ColumnSelectors.FirstOrDefault(sel => sel is RuleSelectionColumn_All);

                if (selectionColumn_All != null)
                {
                    cellRule.ColumnSelectorID = selectionColumn_All.ID;
                }
            }

            return dataCleaner;
        }

        public static DataCleanRules CheckColumnSelectorList(this DataCleanRules dataCleaner, RuleOperationCell_Base cellRule, List<string> columnNames)
        {
            if (cellRule.ColumnSelectorID == Guid.Empty)
            {
                // The first list selector whose names match is used, so the order of
                // ColumnSelectors decides between equal matches.
                foreach (RuleSelectionColumn_List columnSelection in dataCleaner.ColumnSelectors.Where(sel => sel is RuleSelectionColumn_List).Cast<RuleSelectionColumn_List>())
                {
                    if (columnSelection.IsSelectorMatch(columnNames))
                    {
                        cellRule.ColumnSelectorID = columnSelection.ID;
                        break;
                    }
                }
            }

            // Checked again so that a new selector is created only when the loop found no match.
            if (cellRule.ColumnSelectorID == Guid.Empty)
            {
                RuleSelectionColumn_List columnSelection = dataCleaner.CreateSelector(columnNames);
                cellRule.ColumnSelectorID = columnSelection.ID;
            }

            return dataCleaner;
        }

        private static RuleSelectionColumn_List CreateSelector(this DataCleanRules dataCleaner, List<string> columnNames)
        {
            RuleSelectionColumn_List selector = new RuleSelectionColumn_List();

            foreach (string columnName in columnNames)
            {
                // Each name becomes an exact, case-insensitive marker, which is the form
                // IsSelectorMatch compares, so a later call with the same names reuses this
                // selector.
                selector.Columns.Add(new ColumnMarker { ColumnName = columnName, ColumnType = ColumnMarker.NameCompareType.Equal, MatchCase = false });
            }

            // For example, the names A and B give the name "Columns: A, B".
            selector.Name = "Columns: " + String.Join(", ", columnNames);
            dataCleaner.ColumnSelectors.Add(selector);

            return selector;
        }

        private static bool IsSelectorMatch(this RuleSelectionColumn_List columnSelection, List<string> columnNames)
        {
            if (columnSelection == null)
            {
                return false;
            }

            // Rejects early on marker count, before any sets are built.
            if (columnSelection.Columns.Count != columnNames.Count)
            {
                return false;
            }

            // Only exact, case-insensitive markers are counted, and names are compared
            // case-insensitively under the current culture. For example, a selector holding A and
            // B matches the names b and a. Duplicate names collapse within each set.
            HashSet<string> names_Selector = new HashSet<string>(columnSelection.Columns.
                                                    Where(sel => sel.ColumnType == ColumnMarker.NameCompareType.Equal && !sel.MatchCase).
                                                    Select(sel => sel.ColumnName),
                                                    StringComparer.CurrentCultureIgnoreCase);

            HashSet<string> names_Filter = new HashSet<string>(columnNames, StringComparer.CurrentCultureIgnoreCase);

            if (names_Selector.Count != names_Filter.Count)
            {
                return false;
            }

            return names_Selector.SetEquals(names_Filter);

        }
    }
}
