/*
 * Seeds a rule set with default selectors: one that selects all columns, plus a header-row
 * selector and an all-rows selector. It returns the same rule set so calls can be chained.
 */
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;

namespace DataApp.Shared.Engine.DataClean.Macro
{
    public static class CleanerCreation
    {
        #region Methods

        public static DataCleanRules InitialiseNew(this DataCleanRules dataCleaner)
        {
            dataCleaner.ColumnSelectors.Add(new RuleSelectionColumn_All());
            dataCleaner.RowSelectors.Add(new RuleSelectionRow_Header());
            dataCleaner.RowSelectors.Add(new RuleSelectionRow_All());

            return dataCleaner;
        }

        #endregion
    }
}
