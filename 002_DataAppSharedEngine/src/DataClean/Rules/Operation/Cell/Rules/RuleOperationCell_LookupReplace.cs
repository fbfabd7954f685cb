/*
 * Holds the settings of a cell rule driven by a list of key and value pairs, plus search options:
 * MatchCase, WholeWord, WholeCell, IgnoreAccents and a SearchType of Normal, Wildcard or
 * Regular_Expression. Unlike the lookup-fill rule, it needs no column ID. CanExecute therefore
 * depends only on the base check and on at least one complete pair. Only replacing the LookupItems
 * collection calls RefreshExecutable, since the flags do not affect CanExecute. Clone copies every
 * setting into a new rule with its own collection object, and CreateProcessor passes the rule to
 * ProcessorOperationCell_LookupReplace.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Cell.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules
{
    public class RuleOperationCell_LookupReplace : RuleOperationCell_Base
    {
        /// <summary>
        /// The field _soOptions is never initialised, so it starts as Normal, the first member.
        /// XmlSerializer writes enum members by name, so renaming one changes what is written and
        /// read.
        /// </summary>
        public enum SearchOptions
        {
            Normal,
            Wildcard,
            Regular_Expression
        }

        private LookupItemCollection _lookupItemCollection;
        /// <summary>
        /// All four flags start false and are not read by CanExecute, so their setters notify
        /// without refreshing executability.
        /// </summary>
        private bool _bMatchCase;
        private bool _bWholeWord;
        private bool _bWholeCell;
        private bool _bIgnoreAccents;
        private SearchOptions _soOptions;

        public RuleOperationCell_LookupReplace ()
        {
            // Starts empty, so CanExecute stays false until a pair with both Key and Value is
            // present.
            _lookupItemCollection = new LookupItemCollection();
        }

        private RuleOperationCell_LookupReplace (RuleOperationCell_LookupReplace ruleCopy) : base(ruleCopy)
        {
            // The copy gets a new LookupItemCollection built from the source's, not the source's
            // reference.
            _lookupItemCollection = new LookupItemCollection(ruleCopy._lookupItemCollection);
            _bMatchCase = ruleCopy.MatchCase;
            _bWholeWord = ruleCopy.WholeWord;
            _bWholeCell = ruleCopy.WholeCell;
            _bIgnoreAccents = ruleCopy.IgnoreAccents;
            _soOptions = ruleCopy.SearchType;
        }   

        #region Properties

        [XmlIgnore]
        public override RuleTypeOperatorCell RuleType
        {
            get
            {
                return RuleTypeOperatorCell.LookupReplace;
            }
        }

        public override string TypeName
        {
            get
            {
                return "Replace from Lookup List";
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

        public bool WholeWord
        {
            get
            {
                return _bWholeWord;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bWholeWord, value, "WholeWord", NotifyChanging);
            }
        }

        public bool WholeCell
        {
            get
            {
                return _bWholeCell;
            }
            set
            {
                this.SetAndNotifyChanging(ref _bWholeCell, value, "WholeCell", NotifyChanging);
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

        public SearchOptions SearchType
        {
            get
            {
                return _soOptions;
            }
            set
            {
                this.SetAndNotifyChanging(ref _soOptions, value, "SearchType", NotifyChanging);
            }
        }

        #endregion 

        #region Methods

        public override bool CanExecute()
        {
            // Same count as the fill rule. For example, pairs ("x", "y") and ("z", null) count as
            // 1, which is enough here since no column is required.
            int intCount = _lookupItemCollection.Count(col => ((!String.IsNullOrEmpty(col.Key))) && ((!String.IsNullOrEmpty(col.Value))));

            return base.CanExecute() && (intCount > 0);
        }
        
        public override object Clone()
        {
              return new RuleOperationCell_LookupReplace(this);
        }

        public override Processor_Base CreateProcessor()
        {
            return new ProcessorOperationCell_LookupReplace(this);
        }

        #endregion

    }
}
