// Stand-in for the vendor framework WelmeLio.Core (not available): a plain list of undo steps played
// together.
using System.Collections.Generic;

namespace WelmeLio.Core.ActionUndoStructure.Interfaces
{
    /// <summary>Undo steps taken back last first and done again first first.</summary>
    public class SimpleUndoList : IActionContainer
    {
        private readonly List<IActionUndo> _actions = new List<IActionUndo>();

        public int Count => _actions.Count;

        public void Push(IActionUndo undoAction) => _actions.Add(undoAction);

        public void Undo()
        {
            for (int index = _actions.Count - 1; index >= 0; index--)
                _actions[index].Undo();
        }

        public void Redo()
        {
            foreach (var action in _actions)
                action.Redo();
        }
    }
}
