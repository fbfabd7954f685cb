/*
 * Keeps the ordered RowColumn templates of an add-row rule and exposes them through
 * ICleanRuleContainer for generic editing. Every add, insert or remove updates the item's owner,
 * reports the change to the root element, refreshes the owning rule's executability, and only then
 * runs the base handler. Moves go through the two-index overload, which reports and refreshes but
 * does not touch owners.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared {
    public class RowColumnCollection : SyncableIndexedNotify<RowColumn>, ICleanRuleContainer, ICleanRuleElement {
        private readonly ICleanRuleElement _ruleElement;
        internal RowColumnCollection(ICleanRuleElement ruleElement) {
            _ruleElement = ruleElement;
        }

        /// <summary>
        /// _ruleElement is assigned before the loop because each Add runs OnCollectionChanged,
        /// which calls _ruleElement. ChangeCountReset is called after every copied item has been
        /// added.
        /// </summary>
        internal RowColumnCollection(ICleanRuleElement ruleElement, RowColumnCollection rowsCopy) {
            _ruleElement = ruleElement;
            foreach (var rowColumn in rowsCopy) {
                Add(new RowColumn(this, rowColumn));
            }
            ChangeCountReset();
        }
        ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;
        void ICleanRuleElement.RefreshExecutable() {
            _ruleElement.RefreshExecutable();
        }
        int ICleanRuleContainer.Count => Count;
        ICleanRuleElement ICleanRuleContainer.this[int index] => this[index];
        /// <summary>
        /// A non-RowColumn element is never in this list, so it gives -1 without searching.
        /// </summary>
        int ICleanRuleContainer.IndexOf(ICleanRuleElement ruleBase) {
            return ruleBase is RowColumn rcType ? IndexOf(rcType) : -1;
        }
        /// <summary>
        /// An element of any other type is ignored, and no change event is raised for it.
        /// </summary>
        void ICleanRuleContainer.Insert(int index, ICleanRuleElement ruleBase) {
            if (ruleBase is RowColumn rcType) {
                Insert(index, rcType);
            }
        }
        void ICleanRuleContainer.RemoveAt(int index) {
            RemoveAt(index);
        }
        void ICleanRuleContainer.MoveItem(int index, int offset) {
            MoveItem(index, offset);
        }
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex) {
            switch (changeAction) {
                case CollectionChangeAction.Add:
                case CollectionChangeAction.Insert:
                    // New or inserted items take this collection as their owner, so their own
                    // refresh and notification calls route through it.
                    this[intIndex].SetOwner(this);
                    break;
                case CollectionChangeAction.Remove:
                    // A removed item loses its owner.
                    this[intIndex].SetOwner(null);
                    break;
                case CollectionChangeAction.ChangeItem:
                    // no need to update
                    break;
            }

            var core = _ruleElement.GetRootElement();
            core?.OnContainerChange(this, changeAction, intIndex);
            _ruleElement.RefreshExecutable();
            base.OnCollectionChanged(changeAction, intIndex);
        }
        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex) {
            var core = _ruleElement.GetRootElement();
            core?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
            _ruleElement.RefreshExecutable();
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }
    }
}
