/*
 * Finds the rule element that an undo action refers to. Property undo actions and container-add
 * undo actions are handled. Any other action, or one that leads to no element, yields null.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.UndoAction;
using WelmeLio.Core.ActionUndoStructure.Interfaces;

namespace DataApp.Shared.Engine.DataClean.Helper
{
    public static class ActionUndoExtensions
    {
        #region Methods

        public static ICleanRuleElement GetElement(this IActionUndo undoAction)
        {
            UndoElementProperty undoRuleProperty = undoAction as UndoElementProperty;

            if (undoRuleProperty != null)
            {
                // GetLastElement climbs toward the root, so a nested property resolves to the
                // outermost rule element above it.
                ICleanRuleElement element_Property = undoRuleProperty.RuleElement.GetLastElement();

                if (element_Property != null)
                {
                    return element_Property;
                }
            }

            UndoContainerAdd undoContainerAdd = undoAction as UndoContainerAdd;

            if (undoContainerAdd != null)
            {
                ICleanRuleElement element_Added = undoContainerAdd.Container.GetLastElement();

                if (element_Added != null)
                {
                    return element_Added;
                }

                // When the container is not under a rule element, this falls back to the item at
                // the recorded index, clamped to the container's range. For example, index 5 in a
                // three-item container becomes 2, and an empty container clamps to -1, so nothing
                // is returned.
                int intIndex = undoContainerAdd.Index;

                intIndex = Math.Max(intIndex, 0);
                intIndex = Math.Min(intIndex, undoContainerAdd.Container.Count - 1);

                if (intIndex >= 0)
                {
                    element_Added = undoContainerAdd.Container[intIndex];

                    if (element_Added != null)
                    {
                        return element_Added;
                    }
                }
            }

            return null;
        }

        #endregion
    }
}
