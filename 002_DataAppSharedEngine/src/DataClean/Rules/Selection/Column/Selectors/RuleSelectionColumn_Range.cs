/*
 * Column selector that picks a contiguous block of columns between a From marker and a To marker.
 * The rule owns both markers, and a clone gets new markers seeded from the source's. Executability
 * is judged first on names and then on column indexes: it fails when both names are empty or when
 * both indexes are known and To comes before From. It can be inverted, and
 * ProcessorSelectionColumn_Range runs it.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors
{

    public class RuleSelectionColumn_Range
        : RuleSelectionColumn_Base
    {

        #region Variables

        /// <summary>
        /// Both markers are readonly and owned by this rule; only their contents change.
        /// </summary>
        private readonly ColumnMarker _fromColumnMarker;
        private readonly ColumnMarker _toColumnMarker;

        #endregion


        #region Standard

        public RuleSelectionColumn_Range()
            : base()
        {
            _fromColumnMarker = new ColumnMarker(this);
            _toColumnMarker = new ColumnMarker(this);
        }

        private RuleSelectionColumn_Range(RuleSelectionColumn_Range ruleCopy)
            : base(ruleCopy)
        {

            // The new markers are owned by the copy, so editing them leaves the source's markers
            // alone.
            _fromColumnMarker = new ColumnMarker(this, ruleCopy.FromColumn);
            _toColumnMarker = new ColumnMarker(this, ruleCopy.ToColumn);
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public override RuleTypeSelectorColumn RuleType
            => RuleTypeSelectorColumn.Range;

        [XmlIgnore]
        public override string TypeName
            => "Select Column Range";


        public ColumnMarker FromColumn
            => _fromColumnMarker;

        public ColumnMarker ToColumn
            => _toColumnMarker;

        #endregion

        #region Override Methods

        public override bool CanExecute()
        {

            // Only both names being empty fails; a single named end passes on to the index checks.
            if (string.IsNullOrEmpty(_fromColumnMarker.ColumnName) && string.IsNullOrEmpty(_toColumnMarker.ColumnName))
            {
                // Both empty.
                return false;
            }

            // Compare using their column indexes.
            int? fromIndex = _fromColumnMarker.ColumnIndex;
            int? toIndex = _toColumnMarker.ColumnIndex;

            if (!fromIndex.HasValue || !toIndex.HasValue)
            {
                // One or both indexes are unspecified; unsure how to evaluate so assume they are OK.
                return true;
            }

            // To must not come before From. From 2 and To 5 give true, equal indexes give true (a
            // single column), and From 5 with To 2 gives false.
            return (toIndex >= fromIndex);
        }

        public override bool CanInvert
            => true;

        public override object Clone()
            => new RuleSelectionColumn_Range(this);


        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionColumn_Range(this);

        #endregion

    }

}
