/*
 * Holds lookup pairs and can build a copy or load an existing sequence.
 */
using System.Collections.Generic;
using WelmeLio.Core.Collections;

using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared
{
	public class LookupItemCollection : SyncableIndexedNotify<LookupItem>
	{
	//constructor
		public LookupItemCollection() { }
		
		public LookupItemCollection(LookupItemCollection rowsCopy) {
			// ChangeCountReset runs only after every copy has been added.
			foreach(LookupItem row in rowsCopy) { Add(new LookupItem(row)); }
			ChangeCountReset();
		}
		
		/// <summary>
		/// Adds the given objects themselves, without copying them, and does not reset the change
		/// count.
		/// </summary>
		public void Load(IEnumerable<LookupItem> enumItems) {
			foreach(LookupItem row in enumItems) { this.Add(row); }
		}
	}
}
