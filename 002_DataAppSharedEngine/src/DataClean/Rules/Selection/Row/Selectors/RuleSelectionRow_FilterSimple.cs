/*
 * Row selector that picks rows matching a set of simple filters combined with And or Or. It owns
 * its RowFilterCollection, and a clone gets its own collection seeded from the source's filters
 * plus copies of every scalar setting. The remaining settings describe grouping: which part of the
 * text to use, match and reject group names, and an offset and length clamped to zero or more.
 * Setters notify through NotifyChanging, and only a change to the length also refreshes
 * executability. The rule can run once at least one filter reports IsValid; it can be inverted,
 * and ProcessorSelectionRow_FilterSimple executes it.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Shared;
using System;
using System.Linq;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors
{

    public class RuleSelectionRow_FilterSimple
        : RuleSelectionRow_Base
    {

        /// <summary>
        /// Stored choice of how the filters combine; this class only stores, copies and notifies
        /// it.
        /// </summary>
        public enum FilterCombinationType
        {
            And,
            Or,
        }

        /// <summary>
        /// Stored choice of which part of the text grouping uses; new rules start at FieldFront.
        /// </summary>
        public enum GroupTextPart
        {

            Value,

            Field,

            FieldFront,
            FieldEnd
        }


        #region Variables

        /// <summary>
        /// Readonly and created with this rule as owner, so the filters can change but the
        /// collection is never replaced.
        /// </summary>
        private readonly RowFilterCollection _rowFilters;
        /// <summary>
        /// Not set explicitly, so new rules start at the enum default, And, the member with value
        /// 0.
        /// </summary>
        private FilterCombinationType _combinationType;

        private GroupTextPart _groupFieldPart = GroupTextPart.FieldFront;
        /// <summary>
        /// The match name starts empty, while the reject name has a default text.
        /// </summary>
        private string _groupMatchName = string.Empty;
        private string _groupRejectName = "Not Matched";

        /// <summary>
        /// Both start at 0, and their setters keep them at 0 or above.
        /// </summary>
        private int _groupFieldOffset = 0;
        private int _groupFieldLength = 0;

        #endregion


        #region Standard

        public RuleSelectionRow_FilterSimple()
            : base()
        {
            _rowFilters = new RowFilterCollection(this);
        }

        /// <summary>
        /// The copy builds a new filter collection owned by the copy, seeded from the source's
        /// Filters, instead of sharing the source's.
        /// </summary>
        private RuleSelectionRow_FilterSimple(RuleSelectionRow_FilterSimple ruleCopy)
            : base(ruleCopy)
        {

            // Selection
            _rowFilters = new RowFilterCollection(this, ruleCopy.Filters);

            // Fields are copied directly, skipping the setters, so the copy raises no change
            // notifications and no clamping runs again.
            _combinationType = ruleCopy._combinationType;

            _groupFieldPart = ruleCopy._groupFieldPart;
            _groupMatchName = ruleCopy._groupMatchName;
            _groupRejectName = ruleCopy._groupRejectName;
            _groupFieldOffset = ruleCopy._groupFieldOffset;
            _groupFieldLength = ruleCopy._groupFieldLength;
        }

        #endregion


        #region Properties

        [XmlIgnore]
        public override RuleTypeSelectorRow RuleType
            => RuleTypeSelectorRow.Filter;

        [XmlIgnore]
        public override string TypeName
            => "Select Row(s) by Filter";


        public RowFilterCollection Filters
            => _rowFilters;

        public FilterCombinationType CombinationType
        {
            get => _combinationType;
            set => SetAndNotifyChanging(ref _combinationType, value, nameof(CombinationType), NotifyChanging);
        }


        public GroupTextPart GroupFieldPart
        {
            get => _groupFieldPart;
            set => SetAndNotifyChanging(ref _groupFieldPart, value, nameof(GroupFieldPart), NotifyChanging);
        }

        public string GroupMatchName
        {
            get => _groupMatchName;
            set => SetAndNotifyChanging(ref _groupMatchName, value, nameof(GroupMatchName), NotifyChanging);
        }

        public string GroupRejectName
        {
            get => _groupRejectName;
            set => SetAndNotifyChanging(ref _groupRejectName, value, nameof(GroupRejectName), NotifyChanging);
        }

        public int GroupFieldOffset
        {
            get => _groupFieldOffset;
            set
            {
                // Negative input is clamped before storing, e.g. -3 is stored as 0.
                value = Math.Max(0, value);

                SetAndNotifyChanging(ref _groupFieldOffset, value, nameof(GroupFieldOffset), NotifyChanging);
            }
        }

        public int GroupFieldLength
        {
            get => _groupFieldLength;
            set
            {
                // Clamped the same way, e.g. -1 becomes 0; unlike the offset, a real change also
                // triggers RefreshExecutable.
                value = Math.Max(0, value);

                if (SetAndNotifyChanging(ref _groupFieldLength, value, nameof(GroupFieldLength), NotifyChanging) == true)
                    RefreshExecutable();
            }
        }

        #endregion


        #region Override Methods

        /// <summary>
        /// At least one filter must report IsValid. Three filters with none valid give false, and
        /// one valid among them gives true.
        /// </summary>
        public override bool CanExecute()
            => (_rowFilters.Count(filter => filter.IsValid) > 0);

        public override bool CanInvert
            => true;

        public override object Clone()
            => new RuleSelectionRow_FilterSimple(this);

        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionRow_FilterSimple(this);

        #endregion

    }

}
