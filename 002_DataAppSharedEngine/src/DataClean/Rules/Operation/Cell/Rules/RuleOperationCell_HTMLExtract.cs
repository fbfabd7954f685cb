/*
 * Holds the truncation settings for a text-extracting cell rule and keeps the rule's executable
 * state in step with them. Action chooses a truncation mode, or Leave for none. MaxLength and
 * AddEllipsis carry the limit and the ellipsis flag. Changing Action or MaxLength calls
 * RefreshExecutable, because CanExecute reads both. Changing Action also raises a change for the
 * derived UseMaxLength. CreateProcessor passes the rule to ProcessorOperationCell_HTMLExtract.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_HTMLExtract : RuleOperationCell_Base
    {
        public enum TruncateAction
        {
            TruncateChar,
            TruncateWord,
            Leave
        }

        /// <summary>
        /// A new rule starts with no truncation, a limit of 250 and AddEllipsis on.
        /// </summary>
        private TruncateAction _truncateAction = TruncateAction.Leave;
        private int _nMaxLength = 250;
        private bool _bAddEllipsis = true;

        public RuleOperationCell_HTMLExtract () {}

        private RuleOperationCell_HTMLExtract (RuleOperationCell_HTMLExtract ruleCopy) : base(ruleCopy)
        {
            _truncateAction = ruleCopy.Action;
            _nMaxLength = ruleCopy.MaxLength;
            _bAddEllipsis = ruleCopy.AddEllipsis;
        }  

        #region Properties

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.HTMLExtract;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Extract Text";
            }
        }

        public TruncateAction Action
        {
            get
            {
                return _truncateAction;
            }
            set
            {
                if (this.SetAndNotifyChanging(ref _truncateAction, value, "Action", NotifyChanging))
                {
                    // UseMaxLength has no setter and is computed from Action, so this is the only
                    // place its change is announced.
                    RaisePropertyChanged("UseMaxLength");

                    RefreshExecutable();
                }
            }
        }

        public int MaxLength
        {
            get
            {
                return _nMaxLength;
            }
            set
            {
                // Negative input is stored as 0, e.g. -5 becomes 0. A limit of 0 then blocks
                // execution unless Action is Leave.
                value = Math.Max(0, value);

                if (this.SetAndNotifyChanging(ref _nMaxLength, value, "MaxLength", NotifyChanging))
                {
                    RefreshExecutable();
                }
            }
        }

        public bool AddEllipsis
        {
            get
            {
                return _bAddEllipsis;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bAddEllipsis, value, "AddEllipsis", NotifyChanging);
            }
        }

        public bool UseMaxLength
        {
            get
            {
                return (_truncateAction != TruncateAction.Leave);
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Runs only if the base allows it and the limit is usable. With Action TruncateChar and
        /// MaxLength 0 it returns false; with Leave the limit is not checked at all.
        /// </summary>
        public override bool CanExecute()
        {
            return base.CanExecute() && ((_truncateAction == TruncateAction.Leave) || (_nMaxLength > 0));
        }
        
        public override object Clone()
        {
              return new RuleOperationCell_HTMLExtract(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_HTMLExtract(this);
        }

        #endregion

    }
}
