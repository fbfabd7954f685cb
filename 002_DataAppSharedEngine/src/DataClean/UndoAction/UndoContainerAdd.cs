/*
 * Undo action for an element added to a rule container at a known index. Undo takes the element
 * now at that index and removes it, keeping it so that Redo can insert it back at the same index.
 * Whether the held element is null decides which step may run, so Undo and Redo alternate, and a
 * repeated call in the same direction does nothing.
 */
using System;

using WelmeLio.Core.ActionUndoStructure.Interfaces;

using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.UndoAction
{
    public class UndoContainerAdd
      : IActionUndo
      {
        private readonly ICleanRuleContainer _ruleContainer = null;
        private readonly int _intIndex = 0;
        private ICleanRuleElement _ruleElement = null;


        public UndoContainerAdd(
            ICleanRuleContainer ruleContainer,
            int intIndex
            )
          {
            _ruleContainer = ruleContainer;
            _intIndex = intIndex;
            _ruleElement = null;
          }

        public ICleanRuleContainer Container
          {
            get
              {
                return _ruleContainer;
              }
          }

        public int Index
          {
            get
              {
                return _intIndex;
              }
          }

        public ICleanRuleElement Element
          {
            get
              {
                return _ruleElement;
              }
          }


        public void Undo()
          {
            if( _ruleElement == null )
              {
                // The element is read at undo time, so the index must still hold the added element
                // when Undo runs.
                _ruleElement = _ruleContainer[_intIndex];
                _ruleContainer.RemoveAt(_intIndex);
              }
          }

        public void Redo()
          {
            if( _ruleElement != null )
              {
                _ruleContainer.Insert(_intIndex, _ruleElement);
                _ruleElement = null;
              }
          }
      }
}
