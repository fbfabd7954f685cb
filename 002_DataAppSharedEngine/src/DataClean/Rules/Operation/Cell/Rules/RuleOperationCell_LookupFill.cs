/*
 * Holds the settings of a lookup-driven cell rule: a list of key and value pairs, the ID of a key
 * column, and MatchCase and IgnoreAccents flags. The rule becomes executable only once a key
 * column is chosen and at least one pair has both parts filled. The setters that affect this call
 * RefreshExecutable. Clone gives the copy its own LookupItemCollection object, and CreateProcessor
 * passes the rule to ProcessorOperationCellLookupFill.
 */
using System;
using System.Linq;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_LookupFill : RuleOperationCell_Base
    {
        private LookupItemCollection _lookupItemCollection;
        /// <summary>
        /// Guid.Empty means no key column is chosen, and CanExecute rejects it.
        /// </summary>
        private Guid _keyIDColumn = Guid.Empty;
        private bool _bMatchCase;
        private bool _bIgnoreAccents;

        public RuleOperationCell_LookupFill () 
        {
            // The collection starts empty, so a new rule cannot execute until pairs are added.
            _lookupItemCollection = new LookupItemCollection();
        }

        private RuleOperationCell_LookupFill (RuleOperationCell_LookupFill ruleCopy) : base(ruleCopy)
        {
            _keyIDColumn = ruleCopy._keyIDColumn;
            // The clone gets its own LookupItemCollection object, built from the source's, rather
            // than the source's reference.
            _lookupItemCollection = new LookupItemCollection(ruleCopy._lookupItemCollection);
            _bMatchCase = ruleCopy.MatchCase;
            _bIgnoreAccents = ruleCopy.IgnoreAccents;
        }  

        #region Properties

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.LookupFill;
            }
        }

        public override string TypeName
        {
            get
            {
                return "Fill from Lookup";
            }
        }

        public Guid ColumnKeyID
        {
            get
            {
                return _keyIDColumn;
            }
            set
            {
                if (this.SetAndNotifyChanging(ref _keyIDColumn, value, "ColumnKeyID", NotifyChanging))
                {
                    // Both calls follow only a change reported by SetAndNotifyChanging. CanExecute
                    // checks this column, and RefreshSelectorUsageCount runs because the column
                    // the rule points at is now different.
                    RefreshExecutable();
                    RefreshSelectorUsageCount();
                }
            }
        }

        public LookupItemCollection LookupItems
        {
            get
            {
                return _lookupItemCollection;
            }
            set
            {
                // Whether the rule can run depends on its items, so a new list refreshes it.
                if (this.SetAndNotifyChanging(ref _lookupItemCollection, value, "LookupItems", NotifyChanging))
                    RefreshExecutable();
            }
        }

        public bool MatchCase
        {
            get
            {
                return _bMatchCase;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bMatchCase, value, "MatchCase", NotifyChanging);
            }
        }

        public bool IgnoreAccents
        {
            get
            {
                return _bIgnoreAccents;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bIgnoreAccents, value, "IgnoreAccents", NotifyChanging);
            }
        }

        #endregion

        #region Methods

        public override bool CanExecute()
        {
            // Counts only pairs whose Key and Value are both non-null and non-empty. A list of
            // ("a", "") and ("", "b") gives 0, so the rule cannot run however the column is set.
            int intCount = _lookupItemCollection.Count(col => ((!String.IsNullOrEmpty(col.Key))) && ((!String.IsNullOrEmpty(col.Value))));

            return base.CanExecute() && (intCount > 0) && (_keyIDColumn != Guid.Empty);
        }
        
        public override object Clone()
        {
              return new RuleOperationCell_LookupFill(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCellLookupFill(this);
        }

        #endregion

    }
}
