/*
 * Row selector that splits rows into empty and filled groups, judged through a column selector
 * referenced by Guid. It stores that ID and the two group names, which default to "Empty" and
 * "Filled". It can run only once an ID is set, recalculating that whenever the ID changes. It can
 * be inverted and ProcessorSelectionRow_Empty executes it.
 */
using System;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors
{

    public class RuleSelectionRow_Empty
        : RuleSelectionRow_Base
    {

        #region Variables

        /// <summary>
        /// Guid.Empty means no column selector has been chosen yet, and CanExecute returns false
        /// while it stays so.
        /// </summary>
        private Guid _selectorIDColumn = Guid.Empty;

        /// <summary>
        /// These two names are the defaults for new rules; the copy constructor carries over the
        /// source's current values.
        /// </summary>
        private string _groupEmptyName = "Empty";
        private string _groupFilledName = "Filled";

        #endregion


        #region Standard

        public RuleSelectionRow_Empty()
            : base()
        {
        }

        private RuleSelectionRow_Empty(RuleSelectionRow_Empty ruleCopy)
            : base(ruleCopy)
        {

            // Selection
            _selectorIDColumn = ruleCopy._selectorIDColumn;
            _groupEmptyName = ruleCopy._groupEmptyName;
            _groupFilledName = ruleCopy._groupFilledName;
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public override RuleTypeSelectorRow RuleType
            => RuleTypeSelectorRow.Empty;

        [XmlIgnore]
        public override string TypeName
            => "Select Empty/Filled Row(s)";


        /// <summary>
        /// Holds only the ID, not the selector itself.
        /// </summary>
        public Guid ColumnSelectorID
        {
            get => _selectorIDColumn;
            set
            {
                // RefreshExecutable runs only when SetAndNotifyChanging reports a change, because
                // CanExecute depends on this ID alone.
                if (SetAndNotifyChanging(ref _selectorIDColumn, value, nameof(ColumnSelectorID), NotifyChanging) == true)
                    RefreshExecutable();
            }
        }


        public string GroupEmptyName
        {
            get => _groupEmptyName;
            // Neither name affects CanExecute, so these setters only notify.
            set => SetAndNotifyChanging(ref _groupEmptyName, value, nameof(GroupEmptyName), NotifyChanging);
        }

        public string GroupFilledName
        {
            get => _groupFilledName;
            set => SetAndNotifyChanging(ref _groupFilledName, value, nameof(GroupFilledName), NotifyChanging);
        }

        #endregion

        #region Override Methods

        /// <summary>
        /// Any non-empty ID counts; this check does not test whether the ID matches an existing
        /// selector.
        /// </summary>
        public override bool CanExecute()
            => _selectorIDColumn != Guid.Empty;

        public override bool CanInvert
            => true;

        public override object Clone()
            => new RuleSelectionRow_Empty(this);

        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionRow_Empty(this);

        #endregion

    }

}
