#region Imports

// Framework

using System.Collections.Generic;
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
    /// Inserts a renamed copy beside each selected output column. With Clone fill it also registers
    /// a ColumnMap_Copy so that each row fills the copy from the source data. Without Clone fill no
    /// map is added.
    /// </summary>
    public class ProcessorOperationColumn_Copy
        : ProcessorOperationColumn_Base
    {
        #region Fields

        /// <summary>
        /// Resolved once per copy against the copied column by ProcessNewName.
        /// </summary>
        private readonly string                               _newNameTemplate;
        private readonly RuleOperationColumn_Copy.AddPosition _addPosition;
        private readonly RuleOperationColumn_Copy.AddFill     _addFill;

        #endregion

        #region Construction

        public ProcessorOperationColumn_Copy(RuleOperationColumn_Copy ruleCopy)
            : base(ruleCopy)
        {
            _newNameTemplate = ruleCopy.NewNameTemplate;
            _addPosition     = ruleCopy.Position;
            _addFill         = ruleCopy.Fill;
        }

        #endregion

        #region Processing

        public override void ProcessColumns( IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            // ToList takes a snapshot before the loop inserts into Output.Columns.
            List<DataColumn> colSources = processorContext.MatchingDestColumns( SelectorID).ToList();

            if (colSources.Count == 0)
            { // No columns found to copy
                return;
            }

            foreach (DataColumn colSource in colSources)
            {
                // The position is looked up in the current output, which shifts as earlier copies
                // are inserted.
                int copyToIndex = processorContext.Output.Columns.IndexOf( colSource);
                if (copyToIndex == -1) continue; // Column was removed from Rule output

                // After places the copy at index + 1. Otherwise the copy takes the source's index
                // and the source moves one to the right. For example, a source at 3 gives a copy
                // at 4 (After) or at 3.
                int      insertIndex = _addPosition == RuleOperationColumn_Copy.AddPosition.After ? copyToIndex + 1 : copyToIndex;
                DataColumn colNew = processorContext.Output.Columns.InsertNewCopy( insertIndex, ProcessNewName( processorContext, colSource), colSource);
                if (_addFill == RuleOperationColumn_Copy.AddFill.Clone)
                {
                    // The map reads the source row at the ordinal that sourceSchema gives for
                    // colSource.ID. The copy therefore receives the value from the source row's
                    // layout, not from the output's current layout.
                    columnMap.Add( new ColumnMap_Copy( sourceSchema.FindIDIndex( colSource.ID), colNew));
                }
                processorContext.Monitor?.AddColumnChange( colNew, this);
                processorContext.LogTarget?
                    .WriteInformation($"Added '{colNew.Name}' at {insertIndex}", Name,"Column Change");
            }
        }

        /// <summary>
        /// UpdateColumn runs before ResolveStringTokens so the template's tokens are resolved for
        /// this column. The resolved string becomes the new column name.
        /// </summary>
        private string ProcessNewName( IProcessorContext processorContext, DataColumn columnSource)
        {
            processorContext.UpdateColumn( columnSource);
            return processorContext.Processor.ResolveStringTokens(_newNameTemplate, string.Empty);
        }

        #endregion
    }
}
