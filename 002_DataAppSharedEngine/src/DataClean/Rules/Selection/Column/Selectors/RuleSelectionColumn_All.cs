/*
 * Column selector that picks every column, so it has no settings. It is always executable, cannot
 * be inverted, names itself after its type, and hands execution to ProcessorSelectionColumn_All.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Column.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Selectors
{

    public class RuleSelectionColumn_All
        : RuleSelectionColumn_Base
    {

        #region Standard

        public RuleSelectionColumn_All()
            : base()
        {
        }

        private RuleSelectionColumn_All(RuleSelectionColumn_All ruleCopy)
            : base(ruleCopy)
        {
        }

        /// <summary>
        /// New rules take the fixed type name; the fallback to an empty string only matters if an
        /// override of TypeName returns null.
        /// </summary>
        protected override string MakeNewRuleName()
            => TypeName ?? "";

        #endregion

        #region Properties

        [XmlIgnore]
        public override RuleTypeSelectorColumn RuleType
            => RuleTypeSelectorColumn.All;

        [XmlIgnore]
        public override string TypeName
            => "Select All Column(s)";

        #endregion

        #region Override Methods

        /// <summary>
        /// Nothing needs to be configured, so the rule can always run.
        /// </summary>
        public override bool CanExecute()
            => true;

        /// <summary>
        /// Inverting "all columns" would select none, and the rule reports that inversion is not
        /// offered.
        /// </summary>
        public override bool CanInvert
            => false;

        /// <summary>
        /// Copying goes through the private copy constructor, which just passes the source to the
        /// base.
        /// </summary>
        public override object Clone()
            => new RuleSelectionColumn_All(this);


        /// <summary>
        /// Each call returns a new processor that holds this rule.
        /// </summary>
        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionColumn_All(this);

        #endregion

    }

}
