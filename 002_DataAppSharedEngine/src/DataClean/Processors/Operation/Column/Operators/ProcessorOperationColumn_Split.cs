#region Imports

// Framework

using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataCleanContext.Helper;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.TextTable.Storage.Shared.Interface;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using System.Collections.Generic;
using System.Linq;

// 3rd Party
using WelmeLio.Core.Text.Splitter.Interface;

// Local

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators
{
    /// <summary>
    /// For each selected column, inserts one new column per split template directly to its right.
    /// It registers a ColumnMap_Split that, for each row, splits the source value with the rule's
    /// splitter into those target columns, optionally including the original.
    /// </summary>
    public class ProcessorOperationColumn_Split
        : ProcessorOperationColumn_Base
    {
        #region Fields

        /// <summary>
        /// Created once from the rule and shared by every ColumnMap_Split this processor adds.
        /// </summary>
        private readonly ISplitterToken _textSplitter;
        /// <summary>
        /// When true, the original column is the first split target, ahead of the new columns.
        /// </summary>
        private readonly bool _useSourceColumn;
        /// <summary>
        /// One template per new column. Array order is the left-to-right order of the inserted
        /// columns.
        /// </summary>
        private readonly string[] _newNameTemplates;

        #endregion

        #region Construction

        public ProcessorOperationColumn_Split(RuleOperationColumn_Split ruleCopy)
            : base(ruleCopy)
        {
            _textSplitter    = ruleCopy.CreateSplitter();
            _useSourceColumn = ruleCopy.UseSourceColumn;
            _newNameTemplates = ruleCopy.SplitColumns.Select(col => col.NameTemplate).ToArray();
        }

        #endregion

        #region Processing

        public override void ProcessColumns(IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            var colSources = processorContext.MatchingDestColumns(SelectorID).ToList();

            if (colSources.Count == 0)
            { // No columns found to split
                return;
            }

            // Buffer reused for each source column. ToArray copies it before it is passed to the
            // map, so the next Clear does not affect earlier maps.
            var lstSplit = new List<IDataColumn>();

            foreach (DataColumn colSource in colSources)
            {
                lstSplit.Clear();

                int colIndex = processorContext.Output.Columns.IndexOf(colSource);
                if (colIndex != -1)
                {
                    if (_useSourceColumn)
                    {
                        IDataColumn colOrig = processorContext.Output.Columns[colIndex];
                        lstSplit.Add(colOrig);
                        processorContext.Monitor?.AddColumnChange(colOrig, this);
                    }

                    foreach (string newNamePattern in _newNameTemplates)
                    {
                        // Incremented before inserting, so the first new column lands right after
                        // the source. For example, a source at 2 with 3 templates gives new
                        // columns at 3, 4 and 5.
                        colIndex++;
                        IDataColumn colNew = processorContext.Output.Columns.Insert(colIndex, ProcessNewName(processorContext, colSource, newNamePattern));
                        lstSplit.Add(colNew);
                        processorContext.Monitor?.AddColumnChange(colNew, this);
                    }
                }

                // A map is added only with at least two targets. A column missing from the output
                // leaves the list empty, and one template without the source column gives a single
                // target, so neither case gets a map.
                if (lstSplit.Count > 1) columnMap.Add( new ColumnMap_Split( colSource, lstSplit.ToArray(), _textSplitter));
            }
        }

        /// <summary>
        /// Each template is resolved with the source column set as the current column, so the new
        /// names can use tokens taken from it.
        /// </summary>
        private string ProcessNewName( IProcessorContext processorContext, DataColumn columnSource, string newNameTemplate)
        {
            processorContext.UpdateColumn( columnSource);
            return processorContext.Processor.ResolveStringTokens( newNameTemplate, string.Empty);
        }


        #endregion
    }
}
