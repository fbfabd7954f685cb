#region Imports

// Framework

using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;

// 3rd Party
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.Linq;

// Local

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators
{
    /// <summary>
    /// Deletes each selected column from the output schema. It also removes the
    /// ColumnMap_CopySource maps that target the deleted column, so those maps do not keep writing
    /// to it.
    /// </summary>
    public class ProcessorOperationColumn_Delete
        : ProcessorOperationColumn_Base
    {
        #region Construction

        public ProcessorOperationColumn_Delete(RuleOperationColumn_Delete ruleCopy)
            : base(ruleCopy)
        { }

        #endregion

        #region Processing

        public override void ProcessColumns( IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            // Snapshot taken before the loop removes columns from Output.Columns.
            var colList = processorContext.MatchingDestColumns( SelectorID).ToList();

            if (colList.Count == 0)
            { // No columns found to remove
                return;
            }

            foreach (DataColumn column in colList)
            {
                // The monitor is told before removal, while the column is still part of the
                // output.
                processorContext.Monitor?.AddColumnDelete( column, this);
                processorContext.Output.Columns.Remove( column);
                // Matches by column ID and removes only maps of type ColumnMap_CopySource. Other
                // map types that reference the column are left in place.
                columnMap.RemoveDestination(column);
                processorContext.LogTarget?
                    .WriteInformation($"Deleted '{column.Name}'", Name, "Column Change");
            }
        }

        #endregion
    }
}
