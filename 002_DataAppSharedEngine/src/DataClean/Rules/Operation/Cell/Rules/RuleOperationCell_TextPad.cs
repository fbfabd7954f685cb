/*
 * Holds the settings for the Pad Text cell rule: a side to pad, a padding string, and a minimum
 * length. MinLength is clamped to zero or above. PaddingChar and MinLength call RefreshExecutable
 * because CanExecute depends on them, while Action does not. Clone copies through the private copy
 * constructor, and CreateProcessor passes the rule to ProcessorOperationCell_TextPad.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using System;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_TextPad : RuleOperationCell_Base
    {
        public enum PadAction : int
        {
            Front = 0,

            End = 1,
        }

        /// <summary>
        /// Not initialised, so a new rule starts at Front, the enum's zero value.
        /// </summary>
        private PadAction _padAction;

        /// <summary>
        /// Starts at 0, so a new rule is not executable until MinLength is raised above zero.
        /// </summary>
        private int _nMinLength;

        /// <summary>
        /// Stored as a string despite the name. The setter does not limit it to one character, and
        /// only null or empty makes CanExecute fail.
        /// </summary>
        private string _strPad = " ";

        public RuleOperationCell_TextPad()
        {
            // Do nothing.
        }

        private RuleOperationCell_TextPad(RuleOperationCell_TextPad ruleCopy)
            : base(ruleCopy)
        {
            _padAction = ruleCopy.Action;
            _strPad = ruleCopy.PaddingChar;
            _nMinLength = ruleCopy.MinLength;
        }

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.TextPad;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Pad Text";
            }
        }

        public PadAction Action
        {
            get
            {
                return _padAction;
            }

            set
            {
                // Not read by CanExecute, so no RefreshExecutable call follows a change.
                SetAndNotifyChanging(ref _padAction, value, nameof(Action), NotifyChanging);
            }
        }

        public string PaddingChar
        {
            get
            {
                return _strPad;
            }

            set
            {
                if (SetAndNotifyChanging(ref _strPad, value, nameof(PaddingChar), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public int MinLength
        {
            get
            {
                return _nMinLength;
            }
            set
            {
                // Negative input is stored as 0; for example, -5 becomes 0, which makes CanExecute
                // false.
                value = Math.Max(0, value);

                if (SetAndNotifyChanging(ref _nMinLength, value, nameof(MinLength), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        /// <summary>
        /// Requires a non-empty PaddingChar and a MinLength above zero. For example, PaddingChar "
        /// " with MinLength 0 fails, and with MinLength 8 it passes.
        /// </summary>
        public override bool CanExecute()
        {
            return base.CanExecute()
                && string.IsNullOrEmpty(_strPad) == false
                && _nMinLength > 0;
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
            return new RuleOperationCell_TextPad(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_TextPad(this);
        }

        #endregion // ICloneable
    }
}
