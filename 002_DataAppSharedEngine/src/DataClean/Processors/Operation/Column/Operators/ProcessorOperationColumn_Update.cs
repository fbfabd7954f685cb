#region Imports

// Framework

using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using Constants = WelmeLio.Core.TextTable.Storage.Shared.Constants;

using System.Linq;

// 3rd Party

// Local

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators
{
    /// <summary>
    /// Overwrites the data type, size, scale and empty setting of every selected output column with
    /// the rule's values. It changes no names, positions or column maps.
    /// </summary>
    public class ProcessorOperationColumn_Update
        : ProcessorOperationColumn_Base
    {
        #region Fields

        private readonly Constants.StorageType _dataType;
        /// <summary>
        /// Size and scale are nullable and assigned as they are, so a null here replaces any value
        /// the column had.
        /// </summary>
        private readonly int?                  _dataSize;
        private readonly int?                  _dataScale;
        private readonly bool                  _allowEmpty;

        #endregion

        #region Construction

        public ProcessorOperationColumn_Update(RuleOperationColumn_Update ruleCopy)
            : base(ruleCopy)
        {
            _dataType   = ruleCopy.DataType;
            _dataSize   = ruleCopy.DataSize;
            _dataScale  = ruleCopy.DataScale;
            _allowEmpty = ruleCopy.AllowEmpty;
        }

        #endregion

        #region Processing

        public override void ProcessColumns( IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            var colList = processorContext.MatchingDestColumns( SelectorID).ToList();

            if (colList.Count == 0)
            { // No columns found to update
                return;
            }

            foreach (DataColumn column in colList)
            {
                // All four attributes are set on every selected column, whatever their current
                // values.
                column.DataType   = _dataType;
                column.DataSize   = _dataSize;
                column.DataScale  = _dataScale;
                column.AllowEmpty = _allowEmpty;
                processorContext.LogTarget?
                    .WriteInformation($"Updated '{column.Name}'", Name, "Column Change");
            }
        }


        #endregion
    }
}
