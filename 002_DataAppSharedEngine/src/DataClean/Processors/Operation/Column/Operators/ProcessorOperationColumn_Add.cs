#region Imports

// Framework

using System;
using System.Linq;

// 3rd Party

// Local

using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataCleanContext.Interface;
using DataApp.Shared.Engine.Exchange.Stage;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.TextTable.Storage.Shared.Storage;
using WelmeLio.Core.Text.Extensions;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Operators
{
    /// <summary>
    /// Applies a rule's add-column definitions to the output schema, one after another. A
    /// definition inserts a new column, or finds an existing one by wildcard or exact name and
    /// renames it, optionally moving it. It then stamps the definition's data type, size, scale and
    /// empty setting on that column.
    /// </summary>
    public class ProcessorOperationColumn_Add
        : ProcessorOperationColumn_Base
    {
        #region Fields

        /// <summary>
        /// One entry per AddColumns item, in rule order. The entry's index i is the target position
        /// when placement is RulePosition.
        /// </summary>
        private readonly AddColumnProc[] _newColumnList;

        #endregion

        #region Construction

        public ProcessorOperationColumn_Add(RuleOperationColumn_Add ruleCopy)
            : base(ruleCopy)
        {
            _newColumnList = ruleCopy.AddColumns.Select(col => new AddColumnProc(col)).ToArray();
        }

        #endregion

        #region Process

        public override void ProcessColumns(IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            for (int i = 0; i < _newColumnList.Length; i++)
            {
                AddColumnProc newColumn           = _newColumnList[i];
                int           columnIndex         = -1;
                bool          processInsert       = false;
                bool          processMovePosition = false;
                int           newIndex;

                DataColumn createdColumn = null;

                // The wildcard pattern is tried first, so a pattern match wins over an exact name
                // match.
                if (!string.IsNullOrEmpty( newColumn.MatchName))
                { // Try to find a column matching the name pattern for the rule
                    columnIndex =
                        processorContext.Output.Columns.IndexOf(
                            col => col.Name.IsWildcardMatch(newColumn.MatchName, true));
                }
                // Reached when there is no pattern or the pattern matched nothing. -1 still means
                // not found.
                if (columnIndex == -1)
                { // If no wild card match is found, try a direct field name match
                    columnIndex = processorContext.Output.Columns.IndexOf(newColumn.ColumnName);
                }

                // IfNotExists inserts only when nothing was found. Always, and any unlisted value,
                // inserts even when a match exists, giving a second column. PositionOnly never
                // inserts and only flags an existing match for a move.
                switch (newColumn.Condition)
                {
                    case AddColumn.AddCondition.IfNotExists:
                        processInsert = columnIndex == -1;
                        break;

                    case AddColumn.AddCondition.Always:
                    default:
                        processInsert = true;
                        break;

                    case AddColumn.AddCondition.PositionOnly:
                        processMovePosition = columnIndex != -1;
                        break;
                }

                // Example with 6 output columns: FromRight with offset 2 gives 4, and RulePosition
                // for the third definition gives 2.
                switch (newColumn.Position)
                {
                    case AddColumn.AddPlacement.FromLeft:
                        newIndex = newColumn.Offset;
                        break;

                    case AddColumn.AddPlacement.FromRight:
                        newIndex = processorContext.Output.Columns.Count - newColumn.Offset;
                        break;

                    case AddColumn.AddPlacement.RulePosition:
                    default:
                        newIndex = i;
                        break;
                }
                // Clamps the position to 0..Count so Insert and MoveTo receive a valid index. For
                // example, FromLeft offset 10 with 6 columns becomes 6 (append), and FromRight
                // offset 9 gives -3, which becomes 0. Count is read fresh on each pass, so earlier
                // inserts affect later definitions.
                newIndex = Math.Min(newIndex, processorContext.Output.Columns.Count);
                newIndex = Math.Max(newIndex, 0);

                // The insert uses the clamped index and ColumnName. It is reported to the monitor
                // and log only in this branch.
                if (processInsert)
                {
                    createdColumn = processorContext.Output.Columns.Insert( newIndex, newColumn.ColumnName);
                    processorContext.Monitor?.AddColumnChange( createdColumn, this);
                    processorContext.LogTarget?
                        .WriteInformation($"Added '{createdColumn.Name}' at {newIndex}", Name, "Column Change");
                }
                else if (columnIndex != -1)
                {
                    // With no insert but a match (IfNotExists found, or PositionOnly), the
                    // existing column is reused and renamed to ColumnName. A wildcard match
                    // therefore ends up with the configured name.
                    createdColumn = processorContext.Output.Columns[columnIndex];
                    processorContext.Output.Columns[columnIndex].Name = newColumn.ColumnName;
                }

                // createdColumn stays null only when nothing was inserted and nothing matched, for
                // example PositionOnly with no match. The definition then has no effect.
                if (createdColumn != null)
                {
                    // Only PositionOnly with a match sets this flag, so a freshly inserted column
                    // is never moved again here.
                    if (processMovePosition)
                    {
                        processorContext.Output.Columns.MoveTo( createdColumn, newIndex);
                        processorContext.Monitor?.AddColumnChange( createdColumn, this);
                        processorContext.LogTarget?
                            .WriteInformation($"Moved '{createdColumn.Name}' to {newIndex}", Name, "Column Change");
                    }

                    // The attributes overwrite whatever a reused column had, whether it was
                    // inserted, renamed or moved.
                    createdColumn.DataType       = newColumn.DataType;
                    createdColumn.DataSize       = newColumn.DataSize;
                    createdColumn.DataScale      = newColumn.DataScale;
                    createdColumn.AllowEmpty     = newColumn.AllowEmpty;
                }
            }
        }

        #endregion
    }
}
