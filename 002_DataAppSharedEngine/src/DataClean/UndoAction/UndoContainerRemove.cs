/*
 * Undo action for an element removed from a rule container. The constructor reads the element at
 * the index, so it must run before the removal. Undo inserts the held element back at that index
 * and clears it; Redo reads and removes the element at the index again and holds it. Whether the
 * held element is null makes the two alternate, so repeated calls in the same direction do
 * nothing.
 */
using WelmeLio.Core.ActionUndoStructure.Interfaces;

using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.UndoAction
{
    public class UndoContainerRemove
      : IActionUndo
      {

        private readonly ICleanRuleContainer _ruleContainer = null;
        private readonly int _intIndex = 0;
        private ICleanRuleElement _ruleElement = null;


        public UndoContainerRemove(
            ICleanRuleContainer ruleContainer,
            int intIndex
            )
          {
            _ruleContainer = ruleContainer;
            _intIndex = intIndex;
            _ruleElement = _ruleContainer[_intIndex];
          }


        public void Undo()
          {
            if( _ruleElement != null )
              {
                _ruleContainer.Insert(_intIndex, _ruleElement);
                _ruleElement = null;
              }
          }

        public void Redo()
          {
            if( _ruleElement == null )
              {
                _ruleElement = _ruleContainer[_intIndex];
                _ruleContainer.RemoveAt(_intIndex);
              }
          }

      }
}
