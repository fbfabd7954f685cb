#region Imports

// Framework

using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Interface;
using System;

// 3rd Party
// Local

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared
{
    /// <summary>
    /// Common base for column operations. It keeps the rule's selector ID and requires
    /// ProcessColumns, in which the shown subclasses edit processorContext.Output.Columns and may
    /// add maps to the shared ColumnMapCollection.
    /// </summary>
    public abstract class ProcessorOperationColumn_Base
        : ProcessorOperation_Base
    {
        #region Fields

        private readonly Guid _selectorID;

        #endregion

        #region Construction

        protected ProcessorOperationColumn_Base(RuleOperationColumn_Base ruleUse)
            : base(ruleUse)
        {
            _selectorID = ruleUse.SelectorID;
        }

        #endregion

        #region Processing

        /// <summary>
        /// sourceSchema gives source-row ordinals for the maps. columnMap is the shared collection
        /// that later supplies per-row values to new columns.
        /// </summary>
        public abstract void ProcessColumns(
            IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap);

        #endregion

        #region Properties

        /// <summary>
        /// Passed to MatchingDestColumns by the shown subclasses to choose which output columns
        /// they act on.
        /// </summary>
        protected Guid SelectorID => _selectorID;

        #endregion
    }
}
