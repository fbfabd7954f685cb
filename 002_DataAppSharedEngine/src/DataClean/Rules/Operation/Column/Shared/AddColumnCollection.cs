/*
 * Holds the AddColumn entries of an add-column rule as an indexed list that raises change
 * notifications and also acts as a rule element and container. The owning element is fixed at
 * construction, and parent lookups and RefreshExecutable calls are forwarded to it. Each
 * collection change is reported to the root element when one is reachable, and then the owner's
 * executability is refreshed before the base raises its own notification. An added item takes this
 * collection as its owner.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

using WelmeLio.Core.Collections;
using WelmeLio.Core.Collections.Events;
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared
{
	public class AddColumnCollection : SyncableIndexedNotify<AddColumn>, ICleanRuleContainer
	{
		private readonly ICleanRuleElement _ruleElement;

		#region << Constructors >>
		internal AddColumnCollection(ICleanRuleElement ruleElement)
		{
			_ruleElement = ruleElement;
		}
		internal AddColumnCollection(ICleanRuleElement ruleElement, AddColumnCollection rowsCopy)
		{
			_ruleElement = ruleElement;

			// Each source entry is copied into a new AddColumn owned by this collection, so the
			// two collections never share items.
			foreach (AddColumn cur in rowsCopy)
				Add(new AddColumn(this, cur));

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
			// An element of any other type returns -1, as if it were not found.
			if (ruleBase is AddColumn newRule)
				return IndexOf(newRule);

			return -1;
		}
		void ICleanRuleContainer.Insert(int index, ICleanRuleElement ruleBase)
		{
			// An element of any other type is ignored without error.
			if (ruleBase is AddColumn newRule)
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
				// Add sets the new item's owner to this collection; Remove clears the owner of the
				// item at that index; Replace leaves ownership untouched.
				case CollectionChangeAction.Add:
					this[intIndex].SetOwner(this);
					break;

				case CollectionChangeAction.Remove:
					this[intIndex].SetOwner(null);
					break;
				case CollectionChangeAction.Replace:
					break;
			}

			// When the owner is not yet attached to a root, the root is null and only the
			// executability refresh runs.
			_ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex);
			_ruleElement.RefreshExecutable();

			base.OnCollectionChanged(changeAction, intIndex);
		}
		protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
		{
			// This overload changes no ownership; it only reports to the root and refreshes the
			// owner.
			_ruleElement.GetRootElement()?.OnContainerChange(this, changeAction, intIndex, intOtherIndex);
			_ruleElement.RefreshExecutable();

			base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
		}
		#endregion
	}
}
