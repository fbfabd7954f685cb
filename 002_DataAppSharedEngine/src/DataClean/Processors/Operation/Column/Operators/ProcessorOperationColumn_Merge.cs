#region Imports

// Framework

// 3rd Party

using WelmeLio.Core.TextTable.Storage.Shared.Storage;

// Local

using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.DataCleanContext.Helper;

using System.Linq;
using System.Collections.Generic;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators
{
    /// <summary>
    /// Replaces all selected columns with one new column at the first selected column's position.
    /// It registers a ColumnMap_Merge that builds the new column's value from the original columns
    /// using the rule's separator.
    /// </summary>
    public class ProcessorOperationColumn_Merge
        : ProcessorOperationColumn_Base
    {
        #region Fields

        private readonly string _newNameTemplate;
        /// <summary>
        /// Handed unchanged to ColumnMap_Merge, which does the joining.
        /// </summary>
        private readonly string _columnSeparator;

        #endregion

        #region Construction

        public ProcessorOperationColumn_Merge(RuleOperationColumn_Merge ruleCopy)
            : base(ruleCopy)
        {
            _newNameTemplate     = ruleCopy.NewNameTemplate;
            _columnSeparator       = ruleCopy.ColumnSeparator;
        }

        #endregion

        #region Processing

        public override void ProcessColumns(IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            List<DataColumn> colSources = processorContext.MatchingDestColumns(SelectorID).ToList();

            if (colSources.Count == 0)
            { // No columns found to merge
                return;
            }

            // The first selected column supplies the position, the column passed to InsertNewCopy,
            // and the context used to resolve the name.
            DataColumn colFirst = colSources[0];

            int copyToIndex = processorContext.Output.Columns.IndexOf(colFirst);
            // If the first selected column is no longer in the output, nothing is merged or
            // removed, even when other selected columns are still present.
            if (copyToIndex != -1)
            { // Column was not removed from Rule output

                // copyToIndex was measured before these removals. For example, with selections at
                // 2 and 5, both are removed and the new column is inserted at 2.
                foreach (DataColumn colSource in colSources) processorContext.Output.Columns.Remove( colSource);

                DataColumn colNew = processorContext.Output.Columns.InsertNewCopy( copyToIndex, ProcessNewName( processorContext, colFirst), colFirst);
                // The map receives every selected column together with the new column. A merge
                // only happens when the first column is still in the output.
                columnMap.Add( new ColumnMap_Merge( colSources.ToArray(), colNew, _columnSeparator));
                processorContext.Monitor?.AddColumnChange( colNew, this);
            }
        }

        /// <summary>
        /// The name is resolved with the first selected column set as the current column via
        /// UpdateColumn.
        /// </summary>
        private string ProcessNewName( IProcessorContext processorContext, DataColumn columnSource)
        {
            processorContext.UpdateColumn( columnSource);
            return processorContext.Processor.ResolveStringTokens(_newNameTemplate, string.Empty);
        }


        #endregion
    }
}
