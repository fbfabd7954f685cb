/*
 * Row selector that picks rows between optional start and end indexes and sorts them into inside
 * and outside groups. The setters clamp each index to at least 1 and keep start no greater than
 * end by assigning through the other property, which also runs that property's notification and
 * refresh. The rule is executable when at least one index is set and, if both are set, end is not
 * below start. It can be inverted and ProcessorSelectionRow_Range executes it.
 */
using System;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors
{

    public class RuleSelectionRow_Range
        : RuleSelectionRow_Base
    {

        #region Variables

        /// <summary>
        /// Null means the index is unset, and both start out unset.
        /// </summary>
        private int? _startIndex = null;
        private int? _endIndex = null;

        /// <summary>
        /// Default group names for new rules; the copy constructor carries over the source's
        /// current values.
        /// </summary>
        private string _groupInsideName = "Inside";
        private string _groupOutsideName = "Outside";

        #endregion


        #region Standard

        public RuleSelectionRow_Range()
            : base()
        {
        }

        private RuleSelectionRow_Range(RuleSelectionRow_Range ruleCopy)
            : base(ruleCopy)
        {

            // Selection
            _startIndex = ruleCopy._startIndex;
            // Fields are copied directly, skipping the setters, so no clamping, reordering or
            // notification happens during a copy.
            _endIndex = ruleCopy._endIndex;

            _groupInsideName = ruleCopy._groupInsideName;
            _groupOutsideName = ruleCopy._groupOutsideName;
        }

        #endregion

        #region Properties

        [XmlIgnore]
        public override RuleTypeSelectorRow RuleType
            => RuleTypeSelectorRow.Range;

        [XmlIgnore]
        public override string TypeName
            => "Select a Range of Row(s)";


        public int? StartIndex
        {
            get => _startIndex;

            set
            {

                // Values below 1 are raised to 1, e.g. 0 or -4 become 1, and null stays null.
                value = value.HasValue ? Math.Max(1, value.Value) : default(int?);
                
                if (SetAndNotifyChanging(ref _startIndex, value, nameof(StartIndex), NotifyChanging) == true)
                {
                    if (_startIndex.HasValue && _endIndex.HasValue)
                    {
                        // Setting start above end pushes end up: start 8 with end 5 assigns
                        // EndIndex 8. That goes through EndIndex's setter, which then assigns
                        // StartIndex Min(8, 8) = 8, the value already held.
                        EndIndex = Math.Max(_startIndex.Value, _endIndex.Value);
                    }

                    // Executability is recalculated only after an actual change, following any
                    // reordering above.
                    RefreshExecutable();
                }
            }
        }

        public int? EndIndex
        {
            get => _endIndex;

            set
            {
                // Uses the same clamping as StartIndex: values below 1 become 1.
                value = value.HasValue ? Math.Max(1, value.Value) : default(int?);

                if (SetAndNotifyChanging(ref _endIndex, value, nameof(EndIndex), NotifyChanging) == true)
                {
                    if (_startIndex.HasValue && _endIndex.HasValue)
                    {
                        // Setting end below start pulls start down: end 3 with start 6 assigns
                        // StartIndex 3, giving the range 3 to 3, and that setter's own Max step
                        // then leaves EndIndex at 3.
                        StartIndex = Math.Min(_startIndex.Value, _endIndex.Value);
                    }

                    RefreshExecutable();
                }
            }
        }


        public string GroupInsideName
        {
            get => _groupInsideName;
            set => SetAndNotifyChanging(ref _groupInsideName, value, nameof(GroupInsideName), NotifyChanging);
        }

        public string GroupOutsideName
        {
            get => _groupOutsideName;
            set => SetAndNotifyChanging(ref _groupOutsideName, value, nameof(GroupOutsideName), NotifyChanging);
        }

        #endregion

        #region Override Methods

        public override bool CanExecute()
        {
            // With neither index set there is no range, so the rule cannot run.
            if (!_startIndex.HasValue && !_endIndex.HasValue)
            {
                return false;
            }

            // A single set index is enough; these two checks accept the cases where only end or
            // only start has a value.
            if (!_startIndex.HasValue && _endIndex.HasValue)
            {
                return true;
            }

            if (_startIndex.HasValue && !_endIndex.HasValue)
            {
                return true;
            }

            // Both are set here, so the rule needs end at or after start. Start 2 with end 2 is
            // accepted; start 5 with end 3 is not.
            return _endIndex >= _startIndex;
        }

        public override bool CanInvert
            => true;

        public override object Clone()
            => new RuleSelectionRow_Range(this);

        public override Processors.Processor_Base CreateProcessor()
            => new ProcessorSelectionRow_Range(this);

        #endregion

    }

}
