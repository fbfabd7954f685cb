/*
 * Extension helpers on DataCleanRules. They build an executor from one rule set or from several,
 * and they map a rule to the collection in its rule set that holds rules of the same class.
 */
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.Helper
{
    public static class DataCleanerExtensions
    {
        #region Constructors
        
        public static DataCleanExecutor CreateExecutor(this DataCleanRules dataCleaner)
        {
            return new DataCleanExecutor(dataCleaner);
        }
        
        public static DataCleanExecutor CreateExecutor(this IEnumerable<DataCleanRules> dataCleaners)
        {
            return new DataCleanExecutor(dataCleaners);
        }

        #endregion

        #region Methods

        /// <summary>
        /// Returns the collection that matches the rule's RuleClass; for example, OperatorRow gives
        /// RowOperators. A null rule, or a class not listed in the switch, gives null, so callers
        /// must check the result.
        /// </summary>
        public static ICleanRuleContainer GetRuleClassContainer(this DataCleanRules dataCleaner, CleanRule_Base rule)
        {
            if (rule == null)
            {
                return null;
            }

            switch (rule.RuleClass)
            {
                case RuleClass.OperatorCell:
                    return dataCleaner.CellOperators;

                case RuleClass.OperatorRow:
                    return dataCleaner.RowOperators;

                case RuleClass.OperatorColumn:
                    return dataCleaner.ColumnOperators;

                case RuleClass.SelectorRow:
                    return dataCleaner.RowSelectors;

                case RuleClass.SelectorColumn:
                    return dataCleaner.ColumnSelectors;

                default:
                    return null;
            }
        }

        #endregion
    }
}
