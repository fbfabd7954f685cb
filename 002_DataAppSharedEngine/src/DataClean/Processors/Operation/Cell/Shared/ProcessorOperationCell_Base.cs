/*
 * Base for processors that transform one cell value at a time. It carries the column and row
 * selector IDs copied from the rule at construction. Derived classes must supply ProcessValue,
 * while the matching members report no match support, no match and no expression unless they are
 * overridden.
 */
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using System;
using System.Text.RegularExpressions;

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Shared
{
    public abstract class ProcessorOperationCell_Base : ProcessorOperation_Base
    {
        #region Member Variables
        /// <summary>
        /// Both IDs are copied once from the rule and exposed read-only.
        /// </summary>
        private readonly Guid _columnSelectorID;
        private readonly Guid _rowSelectorID;
        #endregion Member Variables

        #region Constructors

        protected ProcessorOperationCell_Base(RuleOperationCell_Base ruleUse)
            : base(ruleUse)
        {
            _columnSelectorID = ruleUse.ColumnSelectorID;
            _rowSelectorID = ruleUse.RowSelectorID;
        }
        #endregion Constructors

        #region Public Properties
        public Guid ColumnSelectorID
        {
            get { return _columnSelectorID; }
        }

        public Guid RowSelectorID
        {
            get { return _rowSelectorID; }
        }
        #endregion Public Properties

        #region Public Methods
        /// <summary>
        /// Receives the cell's text together with its column, row and the run context (for example
        /// the row Index), and returns the new text for the cell.
        /// </summary>
        public abstract string ProcessValue(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource);

        #endregion Public Methods

        #region Matching
        /// <summary>
        /// Returns false unless overridden; IsMatch and GetMatchExpression likewise default to
        /// false and null.
        /// </summary>
        public virtual bool SupportsMatch()
        {
            return false;
        }

        public virtual bool IsMatch(IProcessorContext processorContext, IColumnEx columnSource, ITextRow rowSource, string strSource)
        {
            return false;
        }

        public virtual Regex GetMatchExpression()
        {
            return null;
        }
        #endregion Matching
    }
}
