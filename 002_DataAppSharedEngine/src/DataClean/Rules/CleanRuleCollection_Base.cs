/*
 * Keeps an ordered list of rules that reports each structural change to a shared rule root and
 * keeps each rule's cached position correct. When a rule is added or removed, its owner is set or
 * cleared, and cached indexes from the changed position to the end are cleared. The root is then
 * told through OnContainerChange, and only after that is the base change event raised. The
 * non-generic container members forward to the typed list and ignore elements of the wrong type.
 */
using System;
using System.Linq;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;

namespace DataApp.Shared.Engine.DataClean.Rules
{
	public abstract class CleanRuleCollection_Base<TItem> : SyncableIndexedNotify<TItem>, ICleanRuleContainer
        where TItem : CleanRule_Base
    {
        #region Variables
        /// <summary>
        /// The root gets every container change and executable refresh, and it is also the explicit
        /// Parent, so this collection sits directly under the root.
        /// </summary>
        private readonly ICleanRuleRoot _ruleRoot;
        #endregion
        #region Constructor
        internal CleanRuleCollection_Base(ICleanRuleRoot ruleRoot)
        {
            _ruleRoot = ruleRoot;
        }
        #endregion
        #region Methods
        /// <summary>
        /// Scans in order and returns the first rule with a matching ID, or null when none matches;
        /// if IDs repeat, the earliest position wins.
        /// </summary>
        public TItem FindByID(Guid itemID)
        {
            return this.FirstOrDefault(item => item.ID == itemID);
        }
		#endregion
		#region ICleanRuleElement Implementation
		ICleanRuleElement ICleanRuleElement.Parent => _ruleRoot;
		void ICleanRuleElement.RefreshExecutable()
		                {
		                    _ruleRoot.RefreshExecutable();
		                }
		#endregion
		#region ICleanRuleContainer Implementation
		int ICleanRuleContainer.Count => base.Count;
		ICleanRuleElement ICleanRuleContainer.this[int index] => base[index];
		int ICleanRuleContainer.IndexOf(ICleanRuleElement ruleElement)
		                {
		                    // An element of another type gives -1, the same as not found.
		                    return ruleElement is TItem item ? IndexOf(item) : -1;
		                }
		void ICleanRuleContainer.Insert(int index, ICleanRuleElement ruleElement)
		                {
		                    // An element of another type is skipped without any exception or
		                    // change notification.
		                    if (ruleElement is TItem item)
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
                    base[intIndex].SetOwner(this);
                    // An insert moves every later rule up by one. Example: inserting at 1 into
                    // three rules gives four, and positions 1 to 3 are cleared, so the rule that
                    // showed Index 2 now works out 3.
                    ResetIndexes(intIndex);
                    break;
                case CollectionChangeAction.Remove:
                    base[intIndex].SetOwner(null);
                    // A removal shifts every later item, so cached indexes from intIndex to the
                    // end are cleared.
                    ResetIndexes(intIndex);
                    break;
                case CollectionChangeAction.Reset:
                    ResetIndexes(intIndex);
                    break;
            }
            // The root is notified before the base event, so root handlers run before subscribers
            // to this collection's own change event.
            _ruleRoot.OnContainerChange(this, changeAction, intIndex);
            base.OnCollectionChanged(changeAction, intIndex);
        }
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            if (changeAction == CollectionChangeAction.Move)
                ResetIndexes(Math.Min(intIndex, intOtherIndex));
            _ruleRoot.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }
		#endregion
		#region Internal Methods
		/// <summary>
		/// Exposes the base change-count reset to other engine code and passes its result through.
		/// </summary>
		internal int ResetChanges()
                {
                    return ChangeCountReset();
                }
		#endregion
		#region Private Methods
		/// <summary>
		/// Clears the cached index of each rule from intIndex to the last one; a start at or beyond
		/// Count does nothing.
		/// </summary>
		private void ResetIndexes(int intIndex)
                {
                    for (; intIndex < Count; intIndex++)
                    {
                        this[intIndex].ResetIndex();
                    }
                }
        #endregion
    }
}
