/*
 * Column selector that picks the columns named by a list of markers. The rule owns its
 * ColumnMarkerCollection, and a clone gets its own collection seeded from the source. It is
 * executable when the list is not empty and at most one marker is left without a column name; it
 * can be inverted, and ProcessorSelectionColumn_List runs it.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using System.Linq;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors
{

    public class RuleSelectionColumn_List
        : RuleSelectionColumn_Base
    {

        #region Variables

        /// <summary>
        /// Readonly and created with this rule as owner, so its contents can change but the
        /// collection itself is never swapped.
        /// </summary>
        private readonly ColumnMarkerCollection _columnMarkers;

        #endregion


        #region Standard

        public RuleSelectionColumn_List()
            : base()
        {
            _columnMarkers = new ColumnMarkerCollection(this);

        }

        /// <summary>
        /// The copy builds a new collection owned by the copy, seeded from the source's Columns,
        /// rather than sharing the source's collection.
        /// </summary>
        private RuleSelectionColumn_List(RuleSelectionColumn_List ruleCopy)
            : base(ruleCopy)
        {

            // Selection
            _columnMarkers = new ColumnMarkerCollection(this, ruleCopy.Columns);
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public override RuleTypeSelectorColumn RuleType
            => RuleTypeSelectorColumn.List;

        [XmlIgnore]
        public override string TypeName
            => "Select Column(s)";


        public ColumnMarkerCollection Columns
            => _columnMarkers;

        #endregion

        #region Override Methods

        public override bool CanExecute()
        {

            // An empty list gives false, so at least one marker is needed.
            if (_columnMarkers.Count > 0)
            {
                int unspecifiedCount = _columnMarkers.Count(mark => string.IsNullOrEmpty(mark.ColumnName));

                // One blank marker is allowed, two or more are not. For example, three markers
                // with one blank name give true; with two blank names they give false.
                return unspecifiedCount <= 1;
            }

            return false;
        }

        public override bool CanInvert
            => true;

        public override object Clone()
            => new RuleSelectionColumn_List(this);


        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionColumn_List(this);

        #endregion

    }

}
