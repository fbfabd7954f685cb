/*
 * Ordered list of column markers that belongs to one rule element and keeps each marker's owner
 * pointer current. Add and remove set or clear the marker's owner. Each change, including moves,
 * goes to the root element when there is one, then the owning element refreshes its executable
 * state, and then the base event is raised. The non-generic container members forward to the typed
 * list and ignore elements that are not markers.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Shared
{
	public class ColumnMarkerCollection : SyncableIndexedNotify<ColumnMarker>, ICleanRuleContainer
    {
        #region Variables
        /// <summary>
        /// Owner of the list; it is the explicit Parent and is refreshed on every change.
        /// </summary>
        private readonly ICleanRuleElement _ruleElement;
        #endregion
        #region Constructor
        internal ColumnMarkerCollection(ICleanRuleElement ruleElement)
        {
            _ruleElement = ruleElement;
        }
        internal ColumnMarkerCollection(ICleanRuleElement ruleElement, ColumnMarkerCollection columnsCopy)
        {
            // It must be set before the loop, because each Add runs OnCollectionChanged, which
            // uses it.
            _ruleElement = ruleElement;
            foreach (var column in columnsCopy)
            {
                // Each source marker is copied with this list as owner; Add's handler then sets
                // the same owner again.
                Add(new ColumnMarker(this, column));
            }
            // Clears the change count built up by the copying adds.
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
		                    return ruleBase is ColumnMarker item ? IndexOf(item) : -1;
		                }
		void ICleanRuleContainer.Insert(int index, ICleanRuleElement ruleBase)
		                {
		                    if (ruleBase is ColumnMarker item)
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
                    // The back-reference lets a marker's own setters reach the root and the owning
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
            // Changing the marker set can change whether the owner can execute, so its cached
            // state is cleared.
            _ruleElement.RefreshExecutable();
            base.OnCollectionChanged(changeAction, intIndex);
        }
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            // Moves take the same path, but owners stay as they are.
            _ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
            _ruleElement.RefreshExecutable();
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }
        #endregion
    }
}
