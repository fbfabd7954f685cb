/*
 * Holds the settings of a number-removing cell rule. These are flags for the front and the end, a
 * RemoveCentre choice of Remove, Collapse or Leave for the middle, a CentreCollapseTo string and
 * an IncludeNonChars flag. Each setter goes through SetAndNotifyChanging and none calls
 * RefreshExecutable, since the rule keeps the base CanExecute. Clone copies all five settings
 * through the private constructor, and CreateProcessor passes the rule to
 * ProcessorOperationCell_NumbersRemove.
 */
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_NumbersRemove : RuleOperationCell_Base
    {
        /// <summary>
        /// Chooses the handling of the middle part; the field defaults to Leave.
        /// </summary>
        public enum RemoveCentre
        {
            Remove,
            Collapse,
            Leave
        }

        /// <summary>
        /// A new rule has front and end removal on, the centre left alone, a single space as
        /// collapse text and IncludeNonChars on.
        /// </summary>
        private bool _bRemoveFront = true;
        private bool _bRemoveEnd = true;
        private RemoveCentre _teAction = RemoveCentre.Leave;
        private string _strCollapseTo = " ";
        private bool _bIncludeNonChars = true;

        public RuleOperationCell_NumbersRemove () {}

        /// <summary>
        /// Reads the source through its public properties after base(ruleCopy). A setting added to
        /// the class must also be copied here, or clones fall back to its default.
        /// </summary>
        private RuleOperationCell_NumbersRemove (RuleOperationCell_NumbersRemove ruleCopy) : base(ruleCopy)
        {
            _bRemoveFront = ruleCopy.RemoveFront;
            _bRemoveEnd = ruleCopy.RemoveEnd;
            _teAction = ruleCopy.CentreAction;
            _strCollapseTo = ruleCopy.CentreCollapseTo;
            _bIncludeNonChars = ruleCopy.IncludeNonChars;
        }  

        #region Properties

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.NumbersRemove;
            }
        }

        [XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Remove Numbers";
            }
        }

        public bool RemoveFront
        {
            get
            {
                return _bRemoveFront;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bRemoveFront, value, "RemoveFront", NotifyChanging);
            }
        }

        public bool RemoveEnd
        {
            get
            {
                return _bRemoveEnd;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bRemoveEnd, value, "RemoveEnd", NotifyChanging);
            }
        }

        public RemoveCentre CentreAction
        {
            get
            {
                return _teAction;
            }
            set
            {
                this.SetAndNotifyChanging(ref _teAction, value, "CentreAction", NotifyChanging);
            }
        }

        public string CentreCollapseTo
        {
            get
            {
                return _strCollapseTo;
            }
            set
            {
                // The string is stored as given and kept even while CentreAction is not Collapse.
                this.SetAndNotifyChanging(ref _strCollapseTo, value, "CentreCollapseTo", NotifyChanging);
            }
        }

        public bool IncludeNonChars
        {
            get
            {
                return _bIncludeNonChars;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bIncludeNonChars, value, "IncludeNonChars", NotifyChanging);
            }
        }

        #endregion

        #region Methods
        
        public override object Clone()
        {
              return new RuleOperationCell_NumbersRemove(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_NumbersRemove(this);
        }

        #endregion

    }
}
