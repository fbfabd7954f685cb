using WelmeLio.Core.ActionUndoStructure.Interfaces;

using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.UndoAction
{
    /// <summary>
    /// Stores a move as a start index plus an offset, e.g. a move from 2 to 5 is stored as 2 and
    /// +3.
    /// </summary>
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
            int intOld = _intIndexFrom;

            // MoveItem may change _intIndexFrom through the container's callbacks. The offset is
            // then rebuilt from the new value and the old start is restored, so the next call
            // reverses the move.
            _ruleContainer.MoveItem(_intIndexFrom, _intOffset);

            _intOffset = _intIndexFrom - intOld;
            _intIndexFrom = intOld;
          }

        public void Redo()
          {
            int intOld = _intIndexFrom;

            _ruleContainer.MoveItem(_intIndexFrom, _intOffset);

            _intOffset = _intIndexFrom - intOld;
            _intIndexFrom = intOld;
          }


        private readonly ICleanRuleContainer _ruleContainer;
        private int _intIndexFrom;
        private int _intOffset;
      }
}
