/*
 * Holds the settings for the Split Name cell rule: a SplitOn separator, an action, and two
 * positions. Setters feeding CanExecute call RefreshExecutable when SetAndNotifyChanging reports a
 * change. The position setters clamp negatives to zero first. CanExecute adds two conditions to
 * the base check. Clone goes through the private copy constructor, and CreateProcessor passes the
 * rule to ProcessorOperationCell_SplitName.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using System;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_SplitName : RuleOperationCell_Base
    {
        /// <summary>
        /// Swap is the zero value and the action field has no initialiser, so a new rule starts as
        /// Swap.
        /// </summary>
        public enum SplitAction : int
        {
            Swap = 0,

            Move = 1,

            Copy = 2,

            Delete = 3,
        }

        private SplitAction _saAction;

        /// <summary>
        /// Position1 defaults to 0 and Position2 to 1, so the default Swap passes the
        /// differing-positions check in CanExecute.
        /// </summary>
        private int _nPosition1;

        /// <summary>
        /// Defaults to a hyphen. Setting it to null or empty makes CanExecute false.
        /// </summary>
        private string _strSplitOn = "-";

        private int _nPosition2 = 1;

        public RuleOperationCell_SplitName()
        {
            // Do nothing.
        }

        private RuleOperationCell_SplitName(RuleOperationCell_SplitName ruleCopy)
            : base(ruleCopy)
        {
            _strSplitOn = ruleCopy.SplitOn;
            _saAction = ruleCopy.Action;
            _nPosition1 = ruleCopy.Position1;
            _nPosition2 = ruleCopy.Position2;
        }

        [System.Xml.Serialization.XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.SplitName;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Split Name";
            }
        }

        public string SplitOn
        {
            get
            {
                return _strSplitOn;
            }

            set
            {
                // RefreshExecutable follows because CanExecute tests this string for null or
                // empty.
                if (SetAndNotifyChanging(ref _strSplitOn, value, nameof(SplitOn), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public SplitAction Action
        {
            get
            {
                return _saAction;
            }

            set
            {
                // RefreshExecutable follows because CanExecute's position check applies only to
                // Move and Swap.
                if (SetAndNotifyChanging(ref _saAction, value, nameof(Action), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public int Position1
        {
            get
            {
                return _nPosition1;
            }
            set
            {
                // Negative input is stored as 0; for example, setting -3 stores 0. The clamp runs
                // before the change test, so -3 over an existing 0 counts as no change.
                value = Math.Max(0, value);

                if (SetAndNotifyChanging(ref _nPosition1, value, nameof(Position1), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public int Position2
        {
            get
            {
                return _nPosition2;
            }
            set
            {
                // Same clamp as Position1. A clamped value equal to Position1 makes Move or Swap
                // not executable.
                value = Math.Max(0, value);

                if (SetAndNotifyChanging(ref _nPosition2, value, nameof(Position2), NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        /// <summary>
        /// Needs a non-empty SplitOn, and for Move or Swap two different positions. For example,
        /// Swap with positions 2 and 2 fails, while Copy or Delete with 2 and 2 passes.
        /// </summary>
        public override bool CanExecute()
        {
            return base.CanExecute()
                && string.IsNullOrEmpty(_strSplitOn) == false
                && ((_saAction != SplitAction.Move && _saAction != SplitAction.Swap) || _nPosition1 != _nPosition2);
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
            return new RuleOperationCell_SplitName(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_SplitName(this);
        }

        #endregion // ICloneable
    }
}
