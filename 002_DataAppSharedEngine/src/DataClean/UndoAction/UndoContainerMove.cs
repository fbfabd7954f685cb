/*
 * Undo action for moving an element within a rule container, stored as a start index and an offset
 * rather than two indexes. E.g. a move from 2 to 5 keeps offset 3: Redo moves the item at 2 by 3,
 * and Undo moves the item at 5 by -3.
 */
using WelmeLio.Core.ActionUndoStructure.Interfaces;

using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.UndoAction
{
    public class UndoContainerMove

      : IActionUndo
      {


        public UndoContainerMove(
            ICleanRuleContainer vwTarget,
            int intIndexFrom,
            int intIndexTo
            )
          {
            _ruleContainer = vwTarget;
            _intIndexFrom = intIndexFrom;
            _intOffset = intIndexTo - intIndexFrom;
          }

        public void Undo()
          {
            // The item now stands at the target index; moving it back by the offset restores it.
            _ruleContainer.MoveItem(_intIndexFrom + _intOffset, -_intOffset);
          }

        public void Redo()
          {
            _ruleContainer.MoveItem(_intIndexFrom, _intOffset);
          }


        private readonly ICleanRuleContainer _ruleContainer;
        private readonly int _intIndexFrom;
        private readonly int _intOffset;
      }
}
