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
    /// Repositions the selected output columns. FromBeginning and FromEnd place them as one
    /// contiguous block at an offset from an edge. Relative shifts each column by a signed amount
    /// that is limited by the room at the edge.
    /// </summary>
    public class ProcessorOperationColumn_Move
        : ProcessorOperationColumn_Base
    {
        #region Fields

        private readonly RuleOperationColumn_Move.MoveColumnType _moveType;
        /// <summary>
        /// For FromBeginning and FromEnd this is the offset from that edge. For Relative it is a
        /// shift: positive moves right, zero or negative moves left.
        /// </summary>
        private readonly int _movePosition;

        #endregion

        #region Construction

        public ProcessorOperationColumn_Move(RuleOperationColumn_Move ruleCopy)
            : base(ruleCopy)
        {
            _moveType     = ruleCopy.MoveType;
            _movePosition = ruleCopy.Position;
        }

        #endregion

        #region Processing

        public override void ProcessColumns(IProcessorContext processorContext, StageColumnCollection sourceSchema, ColumnMapCollection columnMap)
        {
            var lstColumns = processorContext.MatchingDestColumns(SelectorID).ToList();

            if (lstColumns.Count == 0)
            { // No columns to move
                return;
            }

            int i = 0;

            switch (_moveType)
            {
                case RuleOperationColumn_Move.MoveColumnType.FromBeginning:
                case RuleOperationColumn_Move.MoveColumnType.FromEnd:
                    // Removing the columns first means the target index counts only the remaining
                    // columns. For example, with 8 columns and 3 selected, FromEnd position 1
                    // gives 5 - 1 = 4, so the block fills 4 to 6 with one column after it.
                    processorContext.Output.Columns.RemoveAll( lstColumns);

                    int insertFromIndex = _moveType == RuleOperationColumn_Move.MoveColumnType.FromBeginning ? _movePosition : processorContext.Output.Columns.Count - _movePosition;
                    insertFromIndex = System.Math.Max( insertFromIndex, 0);
                    // Clamped to 0..Count, so an oversized offset lands the block at an edge
                    // instead of failing.
                    insertFromIndex = System.Math.Min( insertFromIndex, processorContext.Output.Columns.Count);

                    // Columns are inserted at consecutive indexes in selection order, so columns
                    // that were apart end up adjacent.
                    for (i = 0; i < lstColumns.Count; i ++)
                    { // Insert moved columns into the columns list
                        DataColumn col = lstColumns[i];
                        processorContext.Output.Columns.Insert( insertFromIndex + i, col);
                        processorContext.Monitor?.AddColumnChange( col, this);
                        processorContext.LogTarget?
                            .WriteInformation($"Added '{col.Name}' at {insertFromIndex + i}", Name, "Column Change");
                    }
                    break;

                case RuleOperationColumn_Move.MoveColumnType.Relative:
                    if (_movePosition > 0)
                    {
                        // The shift is limited by the room to the right of the last list item's
                        // Ordinal. For example, with 10 columns, last Ordinal 7 and position 5,
                        // the shift is min(5, 2) = 2.
                        int shiftBy = System.Math.Min(_movePosition, processorContext.Output.Columns.Count - lstColumns[lstColumns.Count - 1].Ordinal - 1);
                        // Works from the last list item back to the first, so each column is moved
                        // before the one listed to its left.
                        for (i = lstColumns.Count - 1; i >= 0; i--)
                        { // Shift columns right if needed
                            DataColumn col = lstColumns[i];
                            int        pos = processorContext.Output.Columns.IndexOf( col);
                            // Columns already gone from the output are skipped.
                            if (pos != -1)
                            {
                                processorContext.Output.Columns.MoveTo( col, pos + shiftBy);
                                processorContext.Monitor?.AddColumnChange( col, this);
                                processorContext.LogTarget?
                                    .WriteInformation($"Moved '{col.Name}' to {pos + shiftBy}", Name, "Column Change");
                            }
                        }
                    }
                    else
                    {
                        // The shift is limited by the first list item's Ordinal. For example,
                        // Ordinal 2 with position -5 gives max(-5, -2) = -2. Position 0 also comes
                        // here, with a shift of 0, and still calls MoveTo and reports each column.
                        int shiftBy = System.Math.Max(_movePosition, 0 - lstColumns[0].Ordinal);
                        // Works from the first list item forward, mirroring the right shift.
                        for (i = 0; i < lstColumns.Count; i++)
                        { // Shift columns left if needed
                            DataColumn col = lstColumns[i];
                            int        pos = processorContext.Output.Columns.IndexOf( col);
                            if (pos != -1)
                            {
                                processorContext.Output.Columns.MoveTo( col, pos + shiftBy);
                                processorContext.Monitor?.AddColumnChange( col, this);
                                processorContext.LogTarget?
                                    .WriteInformation($"Moved '{col.Name}' to {pos + shiftBy}", Name, "Column Change");
                            }
                        }
                    }
                    break;
            }
        }

        #endregion
    }
}
