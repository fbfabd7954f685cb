using DataApp.Shared.Engine.DataLocation.Location.Interface;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections;
using System;
using System.Linq;

namespace DataApp.Shared.Engine.DataLocation.Location
{
	/// <summary>
	/// Owns its locations: items get this collection as owner on insert and are detached and
	/// disposed on removal or clear.
	/// </summary>
	public class LocationCollection : SyncableIndexedNotify<ILocation>
	{
		#region Constructors/Destructors
		public LocationCollection ( )
		{
		}
		#region Public Methods
		public ILocation FindByID ( Guid itemID )
		{
			return this.FirstOrDefault ( item => item.ID == itemID );
		}

		public void RemoveInvalid ( )
		{
			Remove ( loc => !loc.IsValid () );
		}
		#endregion
		#region Protected Methods

		/// <summary>
		/// Override this method to respond to a change in the list of items
		/// </summary>
		/// <param name="changeAction"></param>
		/// <param name="intIndex"></param>
		protected override void OnCollectionChanged ( CollectionChangeAction changeAction, int intIndex )
		{
			ILocationInt iLocInt;
			switch ( changeAction )
			{
				case CollectionChangeAction.Add:
				case CollectionChangeAction.Insert:
					iLocInt = this[intIndex] as ILocationInt;
					// The owner must be set before Index is read, because Index looks itself up in
					// it.
					iLocInt?.SetOwner ( this );
					// An insert shifts every later item, so cached indexes from this position on
					// are dropped.
					ResetIndexes ( intIndex );
					break;

				case CollectionChangeAction.Remove:
					iLocInt = this[intIndex] as ILocationInt;
					iLocInt?.SetOwner ( null );
					// Removal disposes the location and its monitor, so a removed location must
					// not be reused.
					iLocInt?.Dispose ();
					// A removal shifts every later item, so cached indexes from this position on
					// are dropped.
					ResetIndexes ( intIndex );
					break;

				case CollectionChangeAction.Replace:
					ResetIndexes ( intIndex );
					break;

				case CollectionChangeAction.Clear:
					// Every item is detached and disposed, as with a single removal.
					for ( var i = 0; i < Count; i++ )
					{
						iLocInt = this[i] as ILocationInt;
						iLocInt?.SetOwner ( null );
						iLocInt?.Dispose ( );
					}

					break;

				case CollectionChangeAction.ClearMemory:
					break;
			}

			base.OnCollectionChanged ( changeAction, intIndex );
		}

		/// <summary>
		///   Override this method to respond to a change in the list of items
		/// </summary>
		/// <param name="changeAction">Type of Change</param>
		/// <param name="intIndex">Primary index</param>
		/// <param name="intOtherIndex">Other index</param>
		protected override void OnCollectionChanged ( CollectionChangeAction changeAction, int intIndex, int intOtherIndex )
		{
			if ( changeAction == CollectionChangeAction.Move )
			{
				// Only items from the lower of the two positions onward can have moved; moving
				// between 5 and 2 resets from 2.
				ResetIndexes ( Math.Min ( intIndex, intOtherIndex ) );
			}

			base.OnCollectionChanged ( changeAction, intIndex, intOtherIndex );
		}
		#endregion
		#region Internal Methods
		/// <summary>
		///   Resets the stored change count
		/// </summary>
		internal int ResetChanges ( ) => ChangeCountReset ();
		#endregion
		#region Private Methods
		private void ResetIndexes ( int intIndex )
		{
			// Items without a cached index stay silent; see ResetIndex.
			for ( ; intIndex < Count; intIndex++ )
			{
				( this[intIndex] as ILocationInt )?.ResetIndex ( );
			}
		}
		#endregion
		#endregion
	}
}
