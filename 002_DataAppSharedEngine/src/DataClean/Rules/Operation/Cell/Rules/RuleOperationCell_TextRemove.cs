/*
 * Holds the settings for the Remove Text cell rule: an anchor mode from TextAnchor, an offset, and
 * a length. Both numeric setters clamp negatives to zero. Only Length calls RefreshExecutable,
 * since CanExecute reads Length alone. Clone copies through the private copy constructor, and
 * CreateProcessor passes the rule to ProcessorOperationCell_TextRemove.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using System;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_TextRemove : RuleOperationCell_Base
    {
        /// <summary>
        /// Three Keep modes and two Remove modes. This class only stores the choice and never
        /// branches on it.
        /// </summary>
        public enum TextAnchor : int
        {
            KeepTruncate = 0,
            KeepSectionFront = 1,
            KeepSectionEnd = 2,
            RemoveFromFront = 3,
            RemoveFromEnd = 4,
        }

        /// <summary>
        /// Offset and Length both start at 0, so a new rule is not executable until Length is set
        /// above zero.
        /// </summary>
        private int _nOffset;

        private int _nLength;

        /// <summary>
        /// Defaults to RemoveFromFront rather than the enum's zero value KeepTruncate.
        /// </summary>
        private TextAnchor _taApplyTo = TextAnchor.RemoveFromFront;

        public RuleOperationCell_TextRemove()
        {
            // Do nothing.
        }

        private RuleOperationCell_TextRemove(RuleOperationCell_TextRemove ruleCopy)
            : base(ruleCopy)
        {
            _taApplyTo = ruleCopy.ApplyTo;
            _nOffset = ruleCopy.Offset;
            _nLength = ruleCopy.Length;
        }

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.TextRemove;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Remove Text";
            }
        }

        public TextAnchor ApplyTo
        {
            get
            {
                return _taApplyTo;
            }

            set
            {
                SetAndNotifyChanging(ref _taApplyTo, value, nameof(ApplyTo), NotifyChanging);
            }
        }

        public int Offset
        {
            get
            {
                return _nOffset;
            }
            set
            {
                // Negative offsets are stored as 0, and no upper bound is applied here. No
                // RefreshExecutable call follows, because CanExecute does not read Offset.
                value = Math.Max(0, value);

                SetAndNotifyChanging(ref _nOffset, value, nameof(Offset), NotifyChanging);
            }
        }

        public int Length
        {
            get
            {
                return _nLength;
            }

            set
            {
                // Clamping means -2 is stored as 0, which leaves CanExecute false.
                value = Math.Max(0, value);

                if (SetAndNotifyChanging(ref _nLength, value, nameof(Length), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        /// <summary>
        /// Adds one condition to the base check: Length above zero. For example, Length 3 passes
        /// whatever the anchor or offset.
        /// </summary>
        public override bool CanExecute()
        {
            return base.CanExecute()
                && _nLength > 0;
        }

        #region ICloneable

        /// <summary>
        /// Creates a copy of the rule for us in an unprotected environment. Examples includes 
        /// previewing the changes in the user interface. Additional members must override this method and return 
        /// a deep of the rule.
        /// </summary>
        /// <returns>A deep copy of the rule.</returns>
        public override object Clone()
        {
            return new RuleOperationCell_TextRemove(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_TextRemove(this);
        }

        #endregion // ICloneable
    }
}
