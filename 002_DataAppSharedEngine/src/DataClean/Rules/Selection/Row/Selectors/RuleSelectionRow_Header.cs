/*
 * Row selector that picks the header row and has no settings. It is always executable, cannot be
 * inverted, names itself after its type and hands execution to ProcessorSelectionRow_Header.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors
{

    public class RuleSelectionRow_Header
        : RuleSelectionRow_Base
    {

        #region Standard

        public RuleSelectionRow_Header()
            : base()
        {
        }

        private RuleSelectionRow_Header(RuleSelectionRow_Header ruleCopy)
            : base(ruleCopy)
        {
        }

        /// <summary>
        /// The fallback to an empty string only matters if an override of TypeName returns null.
        /// </summary>
        protected override string MakeNewRuleName()
            => TypeName ?? "";

        #endregion

        #region Properties

        /// <summary>
        /// Reports the Header rule type.
        /// </summary>
        [XmlIgnore]
        public override RuleTypeSelectorRow RuleType
            => RuleTypeSelectorRow.Header;

        /// <summary>
        /// Fixed text that new rules also use as their name.
        /// </summary>
        [XmlIgnore]
        public override string TypeName
            => "Select Header Row";

        #endregion

        #region Override Methods

        /// <summary>
        /// There is nothing to configure, so the rule can always run.
        /// </summary>
        public override bool CanExecute()
            => true;

        /// <summary>
        /// The rule reports that it cannot be inverted.
        /// </summary>
        public override bool CanInvert
            => false;

        /// <summary>
        /// The private copy constructor only passes the source to the base.
        /// </summary>
        public override object Clone()
            => new RuleSelectionRow_Header(this);

        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionRow_Header(this);

        #endregion

    }

}
