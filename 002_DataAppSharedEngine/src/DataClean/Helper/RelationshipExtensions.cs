/*
 * Looks up the selectors a cleaning rule depends on, whatever kind of rule it is. Cell operations
 * carry both a column and a row selector, column operations only a column selector, and row
 * operations only a row selector. Any other rule, and null, yields null.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;

namespace DataApp.Shared.Engine.DataClean.Helper
{
    public static class RelationshipExtensions
    {
        /// <summary>
        /// Returns null for row operations, for rules of other kinds and for null input, so callers
        /// must check the result.
        /// </summary>
        public static RuleSelectionColumn_Base GetColumnSelector(this CleanRule_Base ruleElement)
        {
            if (ruleElement != null)
            {
                if (ruleElement is RuleOperationCell_Base cell)
                {
                    return cell.ColumnSelector;
                }

                if (ruleElement is RuleOperationColumn_Base column)
                {
                    return column.ColumnSelector;
                }
            }

            return null;
        }

        /// <summary>
        /// Returns null for column operations, for rules of other kinds and for null input.
        /// </summary>
        public static RuleSelectionRow_Base GetRowSelector(this CleanRule_Base ruleElement)
        {
            if (ruleElement != null)
            {
                if (ruleElement is RuleOperationCell_Base cell)
                {
                    return cell.RowSelector;
                }

                if (ruleElement is RuleOperationRow_Base row)
                {
                    return row.RowSelector;
                }
            }

            return null;
        }
    }
}
