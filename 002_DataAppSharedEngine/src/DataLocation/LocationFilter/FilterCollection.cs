/*
 * Holds the wildcard filters for one side, accept or reject, which is fixed at construction. Every
 * add, insert, remove and clear sets or clears each filter's owner and increments Version.
 * FilterAcceptReject compares Version to decide when to rebuild its sorted list. Setting the owner
 * also makes the filter recompute its weighting with this collection's sign.
 */
using System.Collections;
using System.Collections.Generic;

namespace DataApp.Shared.Engine.DataLocation.LocationFilter
{
	public class FilterCollection : IEnumerable<FilterWildcard>
	{
		#region Private Fields
		private readonly List<FilterWildcard> _lstFilters;
		private readonly bool _bAccept;
		private int _nVersion;
		#endregion
		#region Constructors/Destructors
		/// <summary>
		/// Internal, so collections are created only inside the assembly. Each owned filter reads
		/// bAccept through _Accept to set its Accept value and the sign of its weighting.
		/// </summary>
		internal FilterCollection ( bool bAccept )
		{
			_lstFilters = new List<FilterWildcard> ();
			_bAccept = bAccept;
		}
		#endregion
		#region Public Properties
		public int Count => _lstFilters.Count;
		public int Version => _nVersion;

		public FilterWildcard this[int index] => _lstFilters[index];

		IEnumerator<FilterWildcard> IEnumerable<FilterWildcard>.GetEnumerator ( )
		{
			return _lstFilters.GetEnumerator ( );
		}

		IEnumerator IEnumerable.GetEnumerator ( ) => _lstFilters.GetEnumerator ();
		#endregion
		#region Public Methods
		public int Add ( string strFilter )
		{
			return Add ( new FilterWildcard ( strFilter ) );
		}

		public int Add ( FilterWildcard value )
		{
			// The index is the count before adding, so the first filter gets 0.
			var index = _lstFilters.Count;

			OnInsert ( index, value );
			_lstFilters.Add ( value );
			OnInsertComplete ( index, value );

			return index;
		}

		public void Insert ( int index, FilterWildcard value )
		{
			OnInsert ( index, value );
			_lstFilters.Insert ( index, value );
			OnInsertComplete ( index, value );
		}

		public void Remove ( FilterWildcard value )
		{
			// The value must be present: a missing one gives -1, and RemoveAt rejects that with an
			// exception.
			var index = IndexOf ( value );
			OnRemove ( index, value );
			_lstFilters.RemoveAt ( index );
			OnRemoveComplete ( index, value );
		}

		public void RemoveAt ( int index )
		{
			var value = this[index];
			OnRemove ( index, value );
			_lstFilters.RemoveAt ( index );
			OnRemoveComplete ( index, value );
		}

		public void Clear ( )
		{
			OnClear ();
			_lstFilters.Clear ();
			OnClearComplete ();
		}
		public bool Contains ( FilterWildcard value )
		{
			return _lstFilters.Contains ( value );
		}

		public int IndexOf ( FilterWildcard value )
		{
			return _lstFilters.IndexOf ( value );
		}
		#endregion
		#region Internal Properties
		internal bool _Accept => _bAccept;
		#endregion
		#region Protected Methods
		protected virtual void OnClear ( )
		{
			foreach ( var filt in _lstFilters )
			{
				// Owners are dropped before the list is emptied, because the items can no longer
				// be reached afterwards.
				filt._Owner = null;
			}

			_nVersion++;
		}

		protected virtual void OnClearComplete ( )
		{
		}

		protected virtual void OnInsert ( int index, FilterWildcard value )
		{
		}

		protected virtual void OnInsertComplete ( int index, FilterWildcard value )
		{
			value._Owner = this;
			_nVersion++;
		}

		protected virtual void OnRemove ( int index, FilterWildcard value )
		{
		}

		protected virtual void OnRemoveComplete ( int index, FilterWildcard value )
		{
			value._Owner = null;
			_nVersion++;
		}

		protected virtual void OnSet ( int index, FilterWildcard value )
		{
		}

		protected virtual void OnSetComplete ( int index, FilterWildcard value )
		{
			value._Owner = this;
			_nVersion++;
		}

		#endregion
		#region Internal Methods
		/// <summary>
		/// Bumps Version without touching the list, so a changed filter still forces a rebuild of
		/// the sorted test list.
		/// </summary>
		internal void OnItemChanged ( FilterWildcard filtChange )
		{
			_nVersion++;
		}
		#endregion
	}
}
