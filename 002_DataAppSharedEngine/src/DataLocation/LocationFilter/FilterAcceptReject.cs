/*
 * Decides whether a file name passes two wildcard lists. Accept and reject filters are merged into
 * one list sorted by weighting, and the first filter that matches decides. The merged list is
 * rebuilt only when either collection's Version changes.
 */
using DataApp.Shared.Engine.DataLocation.Container.Model;

using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;

namespace DataApp.Shared.Engine.DataLocation.LocationFilter
{
	[SuppressMessage("ReSharper", "CommentTypo")]
	public class FilterAcceptReject
	{
		#region Private Fields
		private readonly FilterCollection _scFilterAccept;
		private readonly FilterCollection _scFilterReject;
		private List<FilterWildcard> _lstTestFilters;
		private int _nVerAccept = -1;
		private int _nVerReject = -1;
		#endregion
		#region Constructors/Destructors
		public FilterAcceptReject ( )
		{
			_scFilterAccept = new FilterCollection ( true );
			_scFilterReject = new FilterCollection ( false );
		}
		#endregion
		#region Public Properties
		public FilterCollection AcceptFilter => _scFilterAccept;

		public FilterCollection RejectFilter => _scFilterReject;
		#endregion
		#region Public Methods
		public bool TestFile ( FileRecord fileTest )
		{
			if ( UpdateTestArray () )
			{
				// When any filters are defined, directories always pass and only file names are
				// tested.
				if ( fileTest.IsDirectory () )
				{
					return true;
				}

				return TestValue ( fileTest.Name );
			}

			return true;
		}

		public bool TestFile ( string strFileName )
		{
			return UpdateTestArray () == false || TestValue ( strFileName );
		}

		private bool TestValue ( string strFileName )
		{
			for ( var i = 0; i < _lstTestFilters.Count; i++ )
			{
				if ( _lstTestFilters[i].IsMatch ( strFileName ) == false )
				{
					continue;
				}

				// Reject filters carry negative weightings, so they sort first. Example: with
				// accept *.txt (22) and reject temp*.txt (-12), temp1.txt hits the reject first
				// and fails, a.txt passes, and a.doc matches nothing and fails.
				return _lstTestFilters[i].Accept;
			}

			// No match means rejection, unless only reject filters are defined.
			return _scFilterAccept.Count == 0;
		}
		#endregion
		#region Private Methods
		/// <summary>
		/// Returns false when both lists are empty, so every name passes. The -1 starting versions
		/// force a build on first use, because collections start at Version 0.
		/// </summary>
		private bool UpdateTestArray ( )
		{
			if ( _scFilterAccept.Count > 0 || _scFilterReject.Count > 0 )
			{
				if ( _nVerAccept != _scFilterAccept.Version || _nVerReject != _scFilterReject.Version )
				{
					_lstTestFilters = new List<FilterWildcard> ();
					_lstTestFilters.AddRange ( _scFilterAccept );
					_lstTestFilters.AddRange ( _scFilterReject );
					_lstTestFilters.Sort ();

					_nVerAccept = _scFilterAccept.Version;
					_nVerReject = _scFilterReject.Version;
				}

				return true;
			}

			return false;
		}
		#endregion
	}
}
