/*
 * Wraps one wildcard expression with a weighting that orders filters for testing. More wildcards
 * and dots relative to the expression's length give a higher weighting, and reject filters get a
 * negative sign. The owning collection decides Accept and triggers the recomputation.
 */
using WelmeLio.Core.Text.Extensions;
using System;

namespace DataApp.Shared.Engine.DataLocation.LocationFilter
{
	public class FilterWildcard : ICloneable, IComparable
	{
		#region Private Fields
		private readonly string _strExpression;
		private int _nWeighting;

		private FilterCollection _fcOwner;
		#endregion
		#region Constructors/Destructors
		public FilterWildcard ( string strExpression )
		{
			_strExpression = strExpression;
			UpdateWeighting ( );
		}
		#endregion
		#region Public Methods
		public object Clone ( )
		{
			return new FilterWildcard ( _strExpression ) { _nWeighting = _nWeighting };
		}

		public string Expression => _strExpression;
		public bool Accept => _fcOwner == null ||
							  _fcOwner._Accept;

		public bool IsMatch ( string strFileName )
		{
			return strFileName.IsWildcardMatch ( _strExpression, true );
		}

		public int CompareTo ( object obj )
		{
			int nReturn;

			// Sorts by weighting, then ordinally by expression; obj must be a FilterWildcard, or
			// the cast throws.
			var sElement = (FilterWildcard)obj;
			nReturn = _nWeighting.CompareTo ( sElement._nWeighting );
			if ( nReturn == 0 )
			{
				nReturn = string.CompareOrdinal(_strExpression, sElement.Expression );
			}

			return nReturn;
		}
		#endregion
		#region Internal Properties
		internal FilterCollection _Owner
		{
			get => _fcOwner;
			set
			{
				if ( _fcOwner != value )
				{
					// A new owner may flip Accept, so the weighting is cleared and recomputed with
					// the right sign.
					_nWeighting = 0;
				}

				_fcOwner = value;
				UpdateWeighting ( );
			}
		}
		#endregion
		#region Private Methods
		private void UpdateWeighting ( )
		{
			// Recomputes only when the weighting is zero, so an unchanged owner keeps the current
			// value.
			if ( _nWeighting == 0 )
			{
				var chLetters = _strExpression.ToCharArray ( );

				// Get the weighting for this
				// Wildcard & '.' count - the number is the chance that the test will hit
				var nWilds = 0;
				var nDecPoints = 0;
				for ( var i = 0; i < chLetters.Length; i++ )
				{
					if ( chLetters[i] == '*' )
					{
						nWilds++;
					}

					if ( chLetters[i] == '.' )
					{
						nDecPoints++;
					}
				}

				// Example: *.txt has 1 wildcard and 1 dot in 5 characters, giving 100/5 + 10/5 =
				// 22.
				_nWeighting = (int)( nWilds * 100.0 / chLetters.Length + nDecPoints * 10.0 / chLetters.Length );
				if ( Accept == false )
				{
					_nWeighting *= -1;
				}
			}
		}

		private void NotifyCollection ( )
		{
			_fcOwner?.OnItemChanged ( this );
		}
		#endregion
	}
}
