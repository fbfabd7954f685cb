#region Imports

// Framework

using System.Collections;
using System.Collections.Generic;

// 3rd Party
using WelmeLio.Core.TextTable.Storage.Shared.Interface;

// Local

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.MapOperators
{
    /// <summary>
    /// Holds the column maps added during column processing. Maps are kept and enumerated in the
    /// order they were added. The collection has no separate key, so duplicate detection relies on
    /// List.Contains and therefore on the map type's Equals.
    /// </summary>
    public class ColumnMapCollection
        : IEnumerable<ColumnMap_Base>
    {
        #region Variables

        /// <summary>
        /// Backing list. Its insertion order is the order that enumeration and the indexer expose
        /// to callers.
        /// </summary>
        private readonly List<ColumnMap_Base> _lstColumns = new List<ColumnMap_Base>();

        #endregion

        #region Construction

        public ColumnMapCollection()
        {
        }

        #endregion

        #region Properties

        public int Count => _lstColumns.Count;

        public ColumnMap_Base this[int index] => _lstColumns[index];

        #endregion

        #region Columns

        public IEnumerator<ColumnMap_Base> GetEnumerator() { return _lstColumns.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return _lstColumns.GetEnumerator(); }

        #region Add

        /// <summary>
        /// Returns false and leaves the list unchanged when Contains already finds an equal map.
        /// Otherwise it appends the map and returns true.
        /// </summary>
        public bool Add( ColumnMap_Base column)
        {
            if (!_lstColumns.Contains( column))
            {
                _lstColumns.Add( column);
                return true;
            }

            return false;
        }

        #endregion

        /// <summary>
        /// Drops every ColumnMap_CopySource whose ColumnDest has the same ID as value, so no
        /// remaining map of that type targets a deleted column. Maps of any other type stay in the
        /// list.
        /// </summary>
        public void RemoveDestination( IDataColumn value)
        {
            // i advances only when nothing is removed, because RemoveAt shifts the next map into
            // slot i. For example, matches at 2 and 3 are both removed while i stays at 2.
            for (int i = 0; i < _lstColumns.Count; )
            {
                if (_lstColumns[i] is ColumnMap_CopySource colMap && colMap.ColumnDest.ID == value.ID)
                { // Remove destinations
                    _lstColumns.RemoveAt( i);
                }
                else i ++;
            }
        }
        public void Clear() { _lstColumns.Clear(); }


        #endregion
    }
}
