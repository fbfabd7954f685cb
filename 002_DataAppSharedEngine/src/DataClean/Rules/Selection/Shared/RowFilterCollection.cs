/*
 * Ordered list of row filters owned by one rule element; it keeps each filter's owner pointer in
 * step with membership. Adds set the filter's owner and removes clear it. Each change, moves
 * included, is reported to the root when there is one, and then the owner refreshes its executable
 * state before the base event fires. Container members typed as ICleanRuleElement forward to the
 * list and skip anything that is not a RowFilter.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Shared
{
	public class RowFilterCollection : SyncableIndexedNotify<RowFilter>, ICleanRuleContainer
    {
        #region Variables
        /// <summary>
        /// Parent element, returned as Parent and asked to refresh after every change.
        /// </summary>
        private readonly ICleanRuleElement _ruleElement;
        #endregion
        #region Constructor
        internal RowFilterCollection(ICleanRuleElement ruleElement)
        {
            _ruleElement = ruleElement;
        }
        internal RowFilterCollection(ICleanRuleElement ruleElement, RowFilterCollection rowsCopy)
        {
            // It is assigned before the copying loop because each Add triggers
            // OnCollectionChanged, which reads it.
            _ruleElement = ruleElement;
            foreach (var row in rowsCopy)
            {
                // Each filter is copied with this list as its owner and its source's settings.
                Add(new RowFilter(this, row));
            }
            // Clears the change count left by the adds made while copying.
            ChangeCountReset();
        }
		#endregion
		#region ICleanRuleElement Implementation
		ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;
		void ICleanRuleElement.RefreshExecutable()
		                {
		                    _ruleElement?.RefreshExecutable();
		                }
		#endregion
		#region ICleanRuleContainer Implementation
		int ICleanRuleContainer.Count => base.Count;
		ICleanRuleElement ICleanRuleContainer.this[int index] => base[index];
		int ICleanRuleContainer.IndexOf(ICleanRuleElement ruleBase)
		                {
		                    return ruleBase is RowFilter item ? IndexOf(item) : -1;
		                }
		void ICleanRuleContainer.Insert(int index, ICleanRuleElement ruleBase)
		                {
		                    if (ruleBase is RowFilter item)
		                        Insert(index, item);
		                }
		void ICleanRuleContainer.RemoveAt(int index)
		                {
		                    RemoveAt(index);
		                }
		void ICleanRuleContainer.MoveItem(int index, int offset)
		                {
		                    MoveItem(index, offset);
		                }
        #endregion
        #region SyncableObservableCollection Overrides
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            switch (changeAction)
            {
                case CollectionChangeAction.Add:
                    // The back-reference lets a filter's setters reach the root and the owning
                    // rule.
                    this[intIndex].SetOwner(this);
                    break;
                case CollectionChangeAction.Remove:
                    this[intIndex].SetOwner(null);
                    break;
                case CollectionChangeAction.Reset:
                    break;
            }
            _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex);
            // A changed filter set can change whether the owner executes, so its cached state is
            // cleared.
            _ruleElement.RefreshExecutable();
            base.OnCollectionChanged(changeAction, intIndex);
        }
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            // Moves are reported the same way; no owner changes are needed.
            _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
            _ruleElement.RefreshExecutable();
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }
        #endregion
    }
}
