/*
 * Base for every clean rule. It holds an ID, name, enabled and log flags, and caches two derived
 * values: its 1-based position and whether it can execute. The owner set through SetOwner links
 * the rule upward: Index asks it for the position, and Cleaner and the notify helpers walk it to
 * the root. Each setter reports the old value to the root through NotifyChanging. Owning
 * collections clear the cached index with ResetIndex when positions shift, and RefreshExecutable
 * clears the executable cache. Both raise PropertyChanged only when a value had been cached.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules
{
	public abstract class CleanRule_Base : NotificationObject, ICleanRule, ICloneable
    {
        #region Variables
        /// <summary>
        /// The owner is set only through SetOwner, by a collection on add and cleared on remove.
        /// </summary>
        private ICleanRuleElement _ruleElement;
        private Guid _guidID;
        private string _strName;
        private bool _bEnabled;
        private bool _logChanges;
        /// <summary>
        /// Zero-based position; null means work it out again on the next read.
        /// </summary>
        private int? _intIndex;
        /// <summary>
        /// Cached result of CanExecute; null means call it again on the next read.
        /// </summary>
        private bool? _isExecutable;
        #endregion
        #region Constructor & Destructor
        protected CleanRule_Base()
        {
            _guidID = Guid.NewGuid();
            _strName = string.Empty;
            _bEnabled = true;
            _logChanges = false;
        }
        protected CleanRule_Base(CleanRule_Base ruleCopy)
        {
            // A copy always gets a new ID, so it never shares one with its source; CloneKeepID
            // writes the original back.
            _guidID = Guid.NewGuid();
            _strName = ruleCopy._strName;
            _bEnabled = ruleCopy._bEnabled;
            _logChanges = ruleCopy._logChanges;
        }
        #endregion
		#region Properties
		[XmlIgnore]
		public abstract RuleClass RuleClass { get; }
		[XmlIgnore]
		public int Index
		{
		    get
		    {
		        if (!_intIndex.HasValue)
		        {
		            // Example: a rule third in its container gets IndexOf 2 and Index returns 3.
		            // An owner that is not a container caches 0, so Index returns 1.
		            _intIndex = !(_ruleElement is ICleanRuleContainer container) 
		                ? 0 
		                : container.IndexOf(this);
		        }
		        return _intIndex.Value + 1;
		    }
		}
		public Guid ID
		{
		    get => _guidID;
		    private set => _guidID = value;
		}
		public string Name
        {
            get
            {
                // A null or empty name is replaced by a generated one and stored without
                // notification, so the generated name is fixed from the first read.
                if (string.IsNullOrEmpty(_strName))
                    _strName = MakeNewRuleName();
                return _strName;
            }
			set => this.SetAndNotifyChanging(ref _strName, value, nameof(Name), NotifyChanging);
		}
        public bool Enabled
        {
            get => _bEnabled;
			set => this.SetAndNotifyChanging(ref _bEnabled, value, nameof(Enabled), NotifyChanging);
		}
        public bool LogChanges
        {
            get => _logChanges;
            set => this.SetAndNotifyChanging(ref _logChanges, value, nameof(LogChanges), NotifyChanging);
        }
        [XmlIgnore]
        public abstract string ClassName { get; }
        [XmlIgnore]
        public abstract string TypeName { get; }
        [XmlIgnore]
        public DataCleanRules Cleaner => _ruleElement.GetRootElement() as DataCleanRules;
        [XmlIgnore]
        public bool IsExecutable
        {
            get
            {
                // CanExecute runs once, and its result is reused until RefreshExecutable clears
                // it.
                if (!_isExecutable.HasValue)
                    _isExecutable = CanExecute();
                return _isExecutable.Value;
            }
        }

        #endregion
        #region ICleanRuleElement Implementation
        [XmlIgnore]
        ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;
		void ICleanRuleElement.RefreshExecutable()
		                {
		                    RefreshExecutable();
		                }
		#endregion
		#region Protected Methods
		public abstract bool CanExecute();
		public abstract object Clone();
		/// <summary>
		/// A copy that keeps this rule's ID, for a copy of the whole rule set, whose operators
		/// still name their selectors by ID.
		/// </summary>
		internal CleanRule_Base CloneKeepID()
		{
		    // Whatever ID Clone produced is overwritten with this rule's own.
		    var copy = (CleanRule_Base)Clone();
		    copy._guidID = _guidID;
		    return copy;
		}
        protected void RefreshExecutable()
                {
                    // Nothing is raised when no value was cached, so repeated refreshes between
                    // reads cost nothing; the next read calls CanExecute again.
                    if (_isExecutable.HasValue)
                    {
                        _isExecutable = null;
                        RaisePropertyChanged(nameof(IsExecutable));
                    }
                }
        protected virtual string MakeNewRuleName()
        {
            // Example: a TypeName of "Trim" gives "New Trim Rule".
            return "New " + TypeName + " Rule";
        }
        #endregion

        #region Internal Methods
        public abstract Processor_Base CreateProcessor();
		protected internal void ResetIndex()
                {
                    // Raises Index changed only if a position had been cached; the next read asks
                    // the owner again.
                    if (_intIndex.HasValue)
                    {
                        _intIndex = null;
                        RaisePropertyChanged(nameof(Index));
                    }
                }
		internal void SetOwner(ICleanRuleElement ruleElement)
        {
            _ruleElement = ruleElement;
        }
		#endregion
		#region Methods
		protected void NotifyChanging(string propertyName, object oldValue)
                {
                    // The root is looked up on every change, and ?. skips the report when the
                    // chain gives no root.
                    _ruleElement.GetRootElement()?.OnValueChanging(this, propertyName, oldValue);
                }
        protected void NotifyChanged(string propertyName)
                {
                    // Reports a finished change to the root, resolved the same way as in
                    // NotifyChanging.
                    _ruleElement.GetRootElement()?.OnValueChanged(this, propertyName);
                }
		#endregion
	}
}
