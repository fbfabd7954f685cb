/*
 * Holds the SplitColumn entries of a split rule as an indexed list that raises change
 * notifications and also acts as a rule element and container. Its owner is fixed at construction;
 * Parent and RefreshExecutable forward to that owner. Each change is first reported to the root
 * element, if one is reachable, and then the owner's executability is refreshed before the base
 * notification runs. So a split rule re-checks its output count whenever entries are added or
 * removed.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared
{
	public class SplitColumnCollection : SyncableIndexedNotify<SplitColumn>, ICleanRuleContainer
	{
		private readonly ICleanRuleElement _ruleElement;

		#region << Constructors >>
		internal SplitColumnCollection(ICleanRuleElement ruleElement)
		{
			_ruleElement = ruleElement;
		}
		internal SplitColumnCollection(ICleanRuleElement ruleElement, SplitColumnCollection rowsCopy)
		{
			_ruleElement = ruleElement;

			// New SplitColumn copies are created with this collection as parent, so removing an
			// item from the source does not affect this collection.
			foreach (SplitColumn cur in rowsCopy)
				Add(new SplitColumn(this, cur));

			ChangeCountReset();
		}
		#endregion

		#region ICleanRuleElement Members
		ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;

		void ICleanRuleElement.RefreshExecutable()
		{
			_ruleElement.RefreshExecutable();
		}
		#endregion

		#region ICleanRuleContainer Members
		int ICleanRuleContainer.Count => Count;
		ICleanRuleElement ICleanRuleContainer.this[int index] => this[index];

		int ICleanRuleContainer.IndexOf(ICleanRuleElement ruleBase)
		{
			// Elements that are not a SplitColumn are reported as not found with -1.
			if (ruleBase is SplitColumn newRule)
				return IndexOf(newRule);

			return -1;
		}
		void ICleanRuleContainer.Insert(int index, ICleanRuleElement ruleBase)
		{
			// A non-SplitColumn element is silently skipped and nothing is inserted.
			if (ruleBase is SplitColumn newRule)
				Insert(index, newRule);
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

		#region << Events >>
		protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
		{
			switch (changeAction)
			{
				// Ownership follows membership: an added item points to this collection, a removed
				// item at that index has its owner cleared, and Replace changes nothing.
				case CollectionChangeAction.Add:
					this[intIndex].SetOwner(this);
					break;

				case CollectionChangeAction.Remove:
					this[intIndex].SetOwner(null);
					break;
				case CollectionChangeAction.Replace:
					break;
			}

			// The root is optional, so a rule that is not attached still refreshes its
			// executability.
			_ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex);
			_ruleElement.RefreshExecutable();

			base.OnCollectionChanged(changeAction, intIndex);
		}
		protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
		{
			// This overload only reports to the root and refreshes the owner; no item's owner is
			// changed here.
			_ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
			_ruleElement.RefreshExecutable();

			base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
		}
		#endregion
	}
}
