#region Imports

// Framework

// 3rd Party

// Local

using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using Constants = WelmeLio.Core.TextTable.Storage.Shared.Constants;

#endregion

namespace DataApp.Shared.Engine.DataClean.Processors.Operation.Column.Shared
{
    /// <summary>
    /// Holds one AddColumn definition for ProcessorOperationColumn_Add. Its values are read once in
    /// the constructor, so later changes to the AddColumn's properties are not seen here.
    /// </summary>
    public class AddColumnProc
    {
        #region Fields

        private readonly string                 _columnName;
        /// <summary>
        /// Wildcard pattern tried before the exact ColumnName. A null or empty value skips the
        /// wildcard lookup.
        /// </summary>
        private readonly string                 _matchName;
        /// <summary>
        /// Decides between inserting, reusing or only moving a column.
        /// </summary>
        private readonly AddColumn.AddCondition _addCondition;
        private readonly AddColumn.AddPlacement _addPosition;
        /// <summary>
        /// Counted from the left or right edge depending on the placement. It is not used for
        /// RulePosition, which uses the definition's index instead.
        /// </summary>
        private readonly int                    _positionOffset;

        /// <summary>
        /// Together with size, scale and empty setting, this is stamped on the inserted or matched
        /// column.
        /// </summary>
        private readonly Constants.StorageType _dataType;
        private readonly int?                  _dataSize;
        private readonly int?                  _dataScale;
        private readonly bool                  _allowEmpty;

        #endregion

        #region Construction

        /// <summary>
        /// Internal, so instances are built only inside this assembly.
        /// </summary>
        internal AddColumnProc(AddColumn ruleCopy)
        {
            _columnName     = ruleCopy.ColumnName;
            _matchName      = ruleCopy.MatchName;
            _addCondition   = ruleCopy.Condition;
            _addPosition    = ruleCopy.Position;
            _positionOffset = ruleCopy.Offset;
            _dataType       = ruleCopy.DataType;
            _dataSize       = ruleCopy.DataSize;
            _dataScale      = ruleCopy.DataScale;
            _allowEmpty     = ruleCopy.AllowEmpty;
        }

        #endregion

        #region Properties

        public string ColumnName => _columnName;

        public string MatchName => _matchName;

        public AddColumn.AddCondition Condition => _addCondition;

        public AddColumn.AddPlacement Position => _addPosition;

        public int Offset => _positionOffset;

        public Constants.StorageType DataType => _dataType;

        public int? DataSize => _dataSize;

        public int? DataScale => _dataScale;

        public bool AllowEmpty => _allowEmpty;

        #endregion
    }
}
