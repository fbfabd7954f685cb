/*
 * Holds the settings for the Remove Space cell rule: which kinds of character to remove, which
 * characters to trim at the front and end, and a centre action with its collapse string. Every
 * setter goes through SetAndNotifyChanging. None calls RefreshExecutable, since the rule adds no
 * CanExecute condition of its own. Clone builds a copy through the private copy constructor, and
 * CreateProcessor passes the rule to ProcessorOperationCell_SpaceRemove.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_SpaceRemove : RuleOperationCell_Base
    {
        /// <summary>
        /// The choice stored in CentreAction. Remove is the zero value, but the field is
        /// initialised to Collapse, so that is what a new rule starts with.
        /// </summary>
        public enum TrimCentre : int
        {
            Remove = 0,

            Collapse = 1,

            Leave = 2,
        }

        /// <summary>
        /// All three removal flags start true, and a caller must switch each one off separately.
        /// </summary>
        private bool _bRemoveTabs = true;

        private bool _bRemoveCRNL = true;

        private bool _bRemoveOther = true;

        /// <summary>
        /// Trim string and collapse string both default to a single space. Neither setter checks
        /// for null or empty input, so either is stored as given.
        /// </summary>
        private string _strTrim = " ";

        /// <summary>
        /// Both trim flags start true and are stored independently of each other and of
        /// TrimCharacters.
        /// </summary>
        private bool _bTrimFront = true;

        private bool _bTrimEnd = true;

        private TrimCentre _teAction = TrimCentre.Collapse;

        private string _strCollapseTo = " ";

        public RuleOperationCell_SpaceRemove()
        {
            // Do nothing.
        }

        /// <summary>
        /// Reads each setting through its getter and writes the field directly, so the copy raises
        /// no change notification for any of the eight settings.
        /// </summary>
        private RuleOperationCell_SpaceRemove(RuleOperationCell_SpaceRemove ruleCopy)
            : base(ruleCopy)
        {
            _bRemoveTabs = ruleCopy.RemoveTabs;
            _bRemoveCRNL = ruleCopy.RemoveCRNL;
            _bRemoveOther = ruleCopy.RemoveOther;
            _strTrim = ruleCopy.TrimCharacters;
            _bTrimFront = ruleCopy.TrimFront;
            _bTrimEnd = ruleCopy.TrimEnd;
            _teAction = ruleCopy.CentreAction;
            _strCollapseTo = ruleCopy.CentreCollapseTo;
        }

        [System.Xml.Serialization.XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.SpaceRemove;
            }
        }

        [System.Xml.Serialization.XmlIgnore]
        public override string TypeName
        {
            get
            {
                return "Remove Space";
            }
        }

        public bool RemoveTabs
        {
            get
            {
                return _bRemoveTabs;
            }

            set
            {
                SetAndNotifyChanging(ref _bRemoveTabs, value, nameof(RemoveTabs), NotifyChanging);
            }
        }

        public bool RemoveCRNL
        {
            get
            {
                return _bRemoveCRNL;
            }

            set
            {
                SetAndNotifyChanging(ref _bRemoveCRNL, value, nameof(RemoveCRNL), NotifyChanging);
            }
        }

        public bool RemoveOther
        {
            get
            {
                return _bRemoveOther;
            }

            set
            {
                SetAndNotifyChanging(ref _bRemoveOther, value, nameof(RemoveOther), NotifyChanging);
            }
        }

        public string TrimCharacters
        {
            get
            {
                return _strTrim;
            }
            set
            {
                SetAndNotifyChanging(ref _strTrim, value, nameof(TrimCharacters), NotifyChanging);
            }
        }

        public bool TrimFront
        {
            get
            {
                return _bTrimFront;
            }

            set
            {
                SetAndNotifyChanging(ref _bTrimFront, value, nameof(TrimFront), NotifyChanging);
            }
        }

        public bool TrimEnd
        {
            get
            {
                return _bTrimEnd;
            }
            set
            {
                SetAndNotifyChanging(ref _bTrimEnd, value, nameof(TrimEnd), NotifyChanging);
            }
        }

        public TrimCentre CentreAction
        {
            get
            {
                return _teAction;
            }

            set
            {
                SetAndNotifyChanging(ref _teAction, value, nameof(CentreAction), NotifyChanging);
            }
        }

        /// <summary>
        /// Stored independently of CentreAction. The setter does not check which action is current,
        /// so a value set under Remove or Leave is kept if the action later becomes Collapse.
        /// </summary>
        public string CentreCollapseTo
        {
            get
            {
                return _strCollapseTo;
            }

            set
            {
                SetAndNotifyChanging(ref _strCollapseTo, value, nameof(CentreCollapseTo), NotifyChanging);
            }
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
            return new RuleOperationCell_SpaceRemove(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_SpaceRemove(this);
        }

        #endregion // ICloneable
    }
}
