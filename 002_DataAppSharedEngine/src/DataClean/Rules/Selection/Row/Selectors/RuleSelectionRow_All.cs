/*
 * Row selector that picks every row. Its only setting is a group block size, which notifies when
 * it changes. The rule is always executable, cannot be inverted, names itself after its type, and
 * hands execution to ProcessorSelectionRow_All.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors
{

    public class RuleSelectionRow_All
        : RuleSelectionRow_Base
    {

        #region Variables

        /// <summary>
        /// Starts at 0, and the setter neither clamps the value nor checks its range, so negative
        /// values are kept as given.
        /// </summary>
        private int _groupBlockSize = 0;

        #endregion


        #region Standard

        public RuleSelectionRow_All()
            : base()
        {
        }

        private RuleSelectionRow_All(RuleSelectionRow_All ruleCopy)
            : base(ruleCopy)
        {
            // The copy constructor copies the block size through the property getter, which
            // returns the field unchanged.
            _groupBlockSize = ruleCopy.GroupBlockSize;
        }

        protected override string MakeNewRuleName()
            => TypeName ?? "";

        #endregion

        #region Properties

        [XmlIgnore]
        public override RuleTypeSelectorRow RuleType
            => RuleTypeSelectorRow.All;

        [XmlIgnore]
        public override string TypeName
            => "Select All Row(s)";


        /// <summary>
        /// No RefreshExecutable follows a change, since CanExecute does not depend on this value.
        /// </summary>
        public int GroupBlockSize
        {
            get => _groupBlockSize;
            set => SetAndNotifyChanging(ref _groupBlockSize, value, nameof(GroupBlockSize), NotifyChanging);
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// No setting can block execution, so it always returns true.
        /// </summary>
        public override bool CanExecute()
            => true;

        public override bool CanInvert
            => false;

        /// <summary>
        /// Cloning uses the private copy constructor, which also carries the block size across.
        /// </summary>
        public override object Clone()
            => new RuleSelectionRow_All(this);

        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionRow_All(this);

        #endregion

    }

}
