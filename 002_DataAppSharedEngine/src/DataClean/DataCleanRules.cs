/*
 * Holds a full cleaning rule set: five owned collections of column and row selectors and of
 * column, row and cell operators, each built with this object as root so that their changes report
 * back through the ICleanRuleRoot methods. Those callbacks bump a change counter, push undo
 * actions into the current undo container and raise CleanerChanged. They are ignored while Loading
 * is true, which it is from construction until CreateNew, FromFile, FromString or Clone clears it.
 * An undo batch swaps the current container for an UndoBatch so that several actions reach the
 * stack as one. Rule sets are written and read as JSON through files or strings; saving resets the
 * change counts and sets the undo stack's storage marker, which HasChanged checks.
 */
using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.ActionUndoStructure.UndoAction;
using WelmeLio.Core.Collections.Events;

using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.Engine.DataClean.UndoAction;
using DataApp.Shared.Engine.Macro;

using System;
using System.Linq;
using System.IO;
using System.Text;
using System.Xml.Serialization;
using WelmeLio.Core.Text.Serialisation.JSON;

namespace DataApp.Shared.Engine.DataClean
{
    public class DataCleanRules
      : ICleanRuleRootFull
      {

        #region Constructor, Destructor, Dispose

        /// <summary>
        /// Creates empty collections and an undo broker whose stack becomes the current undo
        /// container; Loading stays true until the caller clears it.
        /// </summary>
        private DataCleanRules(
            )
          {
            _selectorColumnCollection = new RuleSelectionColumnCollection(this);
            _selectorRowCollection = new RuleSelectionRowCollection(this);
            _operatorColumnCollection = new RuleOperationColumnCollection(this);
            _operatorRowCollection = new RuleOperationRowCollection(this);
            _operatorCellCollection = new RuleOperationCellCollection(this);

            _actionUndoBroker = new WelmeLio.Core.ActionUndoStructure.ActionUndoBroker();
            _currentUndoContainer = _actionUndoBroker.UndoStack;
          }

        /// <summary>
        /// Copies file name, change count and all five collections into new collections owned by
        /// this copy; the copied rules keep their IDs. The undo history is not copied; Clone sets
        /// whether undo is on and switches Loading off.
        /// </summary>
        private DataCleanRules(
            DataCleanRules ruleSetCopy
            )
          {
            _strFileName = ruleSetCopy._strFileName;
            _intChangeCount = ruleSetCopy._intChangeCount;
            ID = ruleSetCopy.ID;

            _selectorColumnCollection = new RuleSelectionColumnCollection(this, ruleSetCopy.ColumnSelectors);
            _selectorRowCollection = new RuleSelectionRowCollection(this, ruleSetCopy.RowSelectors);
            _operatorColumnCollection = new RuleOperationColumnCollection(this, ruleSetCopy.ColumnOperators);
            _operatorRowCollection = new RuleOperationRowCollection(this, ruleSetCopy.RowOperators);
            _operatorCellCollection = new RuleOperationCellCollection(this, ruleSetCopy.CellOperators);

            _actionUndoBroker = new WelmeLio.Core.ActionUndoStructure.ActionUndoBroker();
            _currentUndoContainer = _actionUndoBroker.UndoStack;
          }

        #endregion


        #region Properties

        /// <summary>
        /// Falls back to a fixed label when no file has been set; otherwise the file name without
        /// folder or extension, so "rules/trim.dataclean" gives "trim".
        /// </summary>
        [XmlIgnore]
        public string Name
          {
            get
              {
                if( string.IsNullOrEmpty(_strFileName) )
                    return "New Cleaner";

                return System.IO.Path.GetFileNameWithoutExtension(_strFileName);
              }
          }

                /// <summary>
                /// The private setter leaves only this class able to change it; while it is true,
                /// every change callback returns at once, so nothing is counted, pushed or raised.
                /// </summary>
                [XmlIgnore]
        public bool Loading
          {
            get
              {
                return _fileLoading;
              }

            private set
              {
                _fileLoading = value;
              }
          }

                [XmlIgnore]
        public string FileName
          {
            get
              {
                return _strFileName;
              }
          }

                [XmlIgnore]
        public WelmeLio.Core.ActionUndoStructure.ActionUndoBroker UndoBroker
          {
            get
              {
                return _actionUndoBroker;
              }
          }

                [XmlIgnore]
        public bool UndoEnabled
          {
            get
              {
                return _undoEnabled;
              }

            set
              {
                _undoEnabled = value;
              }
          }

        /// <summary>Identity of the rule set, kept by its copies and its file.</summary>
        public Guid ID { get; set; } = Guid.NewGuid();

                /// <summary>
                /// Adds this object's own counter to each collection's count; e.g. 2 own changes
                /// plus 3 in CellOperators and none elsewhere gives 5.
                /// </summary>
                [XmlIgnore]
        public int ChangeCount
          {
            get
              {
                return _intChangeCount
                    + _selectorColumnCollection.ChangeCount + _selectorRowCollection.ChangeCount
                    + _operatorColumnCollection.ChangeCount + _operatorRowCollection.ChangeCount + _operatorCellCollection.ChangeCount;
              }
          }

                public DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared.RuleSelectionColumnCollection ColumnSelectors
          {
            get
              {
                return _selectorColumnCollection;
              }
          }

                public DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared.RuleSelectionRowCollection RowSelectors
          {
            get
              {
                return _selectorRowCollection;
              }
          }

                public DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared.RuleOperationColumnCollection ColumnOperators
          {
            get
              {
                return _operatorColumnCollection;
              }
          }

                public DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared.RuleOperationRowCollection RowOperators
          {
            get
              {
                return _operatorRowCollection;
              }
          }

                public DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared.RuleOperationCellCollection CellOperators
          {
            get
              {
                return _operatorCellCollection;
              }
          }

                   [XmlIgnore]
           ICleanRuleElement ICleanRuleElement.Parent
             {
               get
                 {
                   return null;
                 }
             }

        #endregion


        #region Methods

           void ICleanRuleElement.RefreshExecutable(
               )
             {
             }

        /// <summary>
        /// Asks every selector in both selector collections to recount its usage; operators hold
        /// the references that CountUsage counts, so they need no refresh.
        /// </summary>
        void ICleanRuleRootFull.RefreshSelectorUsageCount(
            )
          {
            foreach( var rule in _selectorColumnCollection )
                rule.RefreshUsageCount();

            foreach( var rule in _selectorRowCollection )
                rule.RefreshUsageCount();
          }

        /// <summary>
        /// Column and row operators match on SelectorID, cell operators on either of their two
        /// selector IDs; a cell operator referencing the ID on both sides is still counted once, so
        /// one such cell operator plus one matching column operator gives 2.
        /// </summary>
        int ICleanRuleRootFull.CountUsage(
            Guid elementID
            )
          {
            return _operatorColumnCollection.Count(colOp => colOp.SelectorID == elementID)
                 + _operatorRowCollection.Count(rowOp => rowOp.SelectorID == elementID)
                 + _operatorCellCollection.Count(cellOp => cellOp.ColumnSelectorID == elementID || cellOp.RowSelectorID == elementID);
          }

        /// <summary>
        /// Searches the column selectors only, so a row selector's ID is not found here;
        /// ResolveRowSelector below covers the other collection.
        /// </summary>
        ICleanRuleElement ICleanRuleRootFull.ResolveColumnSelector(Guid selectorID)
          {
            return _selectorColumnCollection.FindByID(selectorID);
          }

        ICleanRuleElement ICleanRuleRootFull.ResolveRowSelector(Guid selectorID)
          {
            return _selectorRowCollection.FindByID(selectorID);
          }

        #endregion


        #region Fields

        /// <summary>
        /// Empty means the set has no file yet; Name, CanAutoSave and Save all read this.
        /// </summary>
        private string _strFileName = string.Empty;
        private int _intChangeCount = 0;
        private readonly ActionUndoBroker _actionUndoBroker;
        /// <summary>
        /// Either the broker's undo stack or an open UndoBatch; every callback pushes here rather
        /// than straight to the stack, so an open batch collects the actions.
        /// </summary>
        private IActionContainer _currentUndoContainer;
        private bool _undoEnabled = false;

        private readonly RuleSelectionColumnCollection _selectorColumnCollection;
        private readonly RuleSelectionRowCollection _selectorRowCollection;

        private readonly RuleOperationColumnCollection _operatorColumnCollection;
        private readonly RuleOperationRowCollection _operatorRowCollection;
        private readonly RuleOperationCellCollection _operatorCellCollection;


        /// <summary>
        /// Starts true so that changes made before a factory or Clone clears it are neither counted
        /// nor recorded.
        /// </summary>
        private bool _fileLoading = true;

        #endregion


        #region Interface ICleanRuleRoot

        /// <summary>
        /// Counts the change, pushes a property undo unless undo is off or a replay is running,
        /// then raises Changing.
        /// </summary>
        void ICleanRuleRoot.OnValueChanging(ICleanRuleElement sender, string propertyName, object value)
          {
            if( _fileLoading )
                return;
            
            _intChangeCount++;

            if( _undoEnabled && !_actionUndoBroker.UndoRedo )
                _currentUndoContainer.Push(new UndoElementProperty(sender, propertyName, value));

            OnCleanerChanged(CleanerChangeAction.Changing, sender, propertyName);
          }

        void ICleanRuleRoot.OnValueChanged(ICleanRuleElement sender, string propertyName)
          {
            if( _fileLoading )
                return;

            OnCleanerChanged(CleanerChangeAction.Changed, sender, propertyName);
          }


        /// <summary>
        /// As in the host, only Add and Remove are pushed as undo actions; Clear is only raised as
        /// a Removed event.
        /// </summary>
        void ICleanRuleRoot.OnContainerChange(ICleanRuleContainer sender, CollectionChangeAction changeAction, int intPosition)
          {
            if( _fileLoading )
                return;

            if( _undoEnabled && !_actionUndoBroker.UndoRedo )
              {
                switch(changeAction)
                  {
                    case CollectionChangeAction.Add:
                        _currentUndoContainer.Push(new UndoContainerAdd(sender, intPosition));
                        break;

                    // UndoContainerRemove reads the element at intPosition in its constructor, so
                    // the element must still be in place when this is called.
                    case CollectionChangeAction.Remove:
                        _currentUndoContainer.Push(new UndoContainerRemove(sender, intPosition));
                        break;
                  }
              }

            switch(changeAction)
              {
                case CollectionChangeAction.Add:
                    OnCleanerChanged(CleanerChangeAction.Added, sender, sender[intPosition]);
                    break;

                case CollectionChangeAction.Remove:
                case CollectionChangeAction.Clear:
                    OnCleanerChanged(CleanerChangeAction.Removed, sender, (ICleanRuleElement)null);
                    break;
              }
          }

        /// <summary>
        /// Only Move is handled; the event reports the element at intOtherIndex, its destination.
        /// </summary>
        void ICleanRuleRoot.OnContainerChange(ICleanRuleContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex)
          {
            if( _fileLoading )
                return;

            if( _undoEnabled && !_actionUndoBroker.UndoRedo && changeAction == CollectionChangeAction.Move )
                _currentUndoContainer.Push(new UndoContainerMove(sender, intPosition, intOtherIndex));

            if( changeAction == CollectionChangeAction.Move )
                OnCleanerChanged(CleanerChangeAction.Moved, sender, sender[intOtherIndex]);
          }

        #endregion


        #region Events

        private CleanerChangeEventDelegate _evntCleanerChanged;

        public event CleanerChangeEventDelegate CleanerChanged
          {
            add
              {
                _evntCleanerChanged += value;
              }

            remove
              {
                _evntCleanerChanged -= value;
              }
          }

        #endregion


        #region Event raising methods

        /// <summary>
        /// Raised when a batch is completed; the arguments carry this rule set as the element, with
        /// no container and no property name.
        /// </summary>
        protected virtual void OnCleanerChanged(CleanerChangeAction changeAction)
          {
            if( _evntCleanerChanged != null )
                _evntCleanerChanged(this, new CleanerChangeEventArgs(changeAction, null, this, null));
          }

        protected virtual void OnCleanerChanged(CleanerChangeAction changeAction, ICleanRuleElement jobElement, string propertyName)
          {
            if( _evntCleanerChanged != null )
              {
                jobElement = jobElement.GetElement();
                _evntCleanerChanged(this, new CleanerChangeEventArgs(changeAction, jobElement.GetContainer(), jobElement, propertyName));
              }
          }

        protected virtual void OnCleanerChanged(CleanerChangeAction changeAction, ICleanRuleContainer jobContainer, ICleanRuleElement jobRule)
          {
            if( _evntCleanerChanged != null )
                _evntCleanerChanged(this, new CleanerChangeEventArgs(changeAction, jobContainer, jobRule));
          }

        #endregion



        #region Other methods

        /// <summary>
        /// The copy gets its own broker and collections, so undo actions recorded on one never
        /// reach the other's stack.
        /// </summary>
        public DataCleanRules Clone()
          {
            var ruleSet = new DataCleanRules(this);
            ruleSet.UndoEnabled = UndoEnabled;
            ruleSet.Loading = false;
            return ruleSet;
          }

        /// <summary>
        /// Looks at the undo stack's storage marker rather than ChangeCount, so only changes pushed
        /// as undo actions show up here.
        /// </summary>
        public bool HasChanged()
          {
            return !_actionUndoBroker.UndoStack.AtStorageMarker();
          }

        /// <summary>
        /// Opens a batch only when undo is on and none is open; returns false otherwise, so a
        /// nested call leaves the open batch alone, and the caller that got true is the one that
        /// should call ExitUndoBatch.
        /// </summary>
        public bool EnterUndoBatch()
          {
            if( _undoEnabled && !( _currentUndoContainer is UndoBatch ))
              {
                _currentUndoContainer = new UndoBatch();
                return true;
              }

            return false;
          }

        /// <summary>
        /// With undo on, a batch holding at least one action is pushed as a single undo entry and
        /// BatchComplete is raised; an empty batch is dropped. Either way the current container
        /// reverts to the stack. With no batch open, the null check yields false and only the
        /// container is reset.
        /// </summary>
        public bool ExitUndoBatch()
          {
            bool bResult = false;

            if( _undoEnabled )
              {
                var undoBatch = _currentUndoContainer as UndoBatch;

                if( undoBatch?.Count > 0 )
                  {
                    _actionUndoBroker.UndoStack.Push(undoBatch);
                    OnCleanerChanged(CleanerChangeAction.BatchComplete);
                    bResult = true;
                  }

                _currentUndoContainer = _actionUndoBroker?.UndoStack;
              }

            return bResult;
          }

        /// <summary>
        /// An empty or missing file name gives false, since File.Exists returns false for it.
        /// </summary>
        public bool CanAutoSave()
          {
            return System.IO.File.Exists(_strFileName);
          }

        /// <summary>
        /// Writes to the current name without forcing the extension, then resets change tracking.
        /// </summary>
        public void Save()
          {
            ToFile(_strFileName, this, true);
          }

        /// <summary>
        /// The extension is forced first, so "rules.json" is saved as "rules.dataclean"; the stored
        /// name is only replaced when it differs ignoring case, so a change of case alone keeps the
        /// old spelling.
        /// </summary>
        public void SaveAs(string strFileName)
          {
            strFileName = CheckFileName(strFileName);

            ToFile(strFileName, this, true);

            if( string.Compare(_strFileName, strFileName, StringComparison.OrdinalIgnoreCase) != 0 )
                _strFileName = strFileName;
          }

        /// <summary>
        /// Marks the current state as saved without writing anything.
        /// </summary>
        public void ResetChanges()
          {
            ResetChangeCount();
            _actionUndoBroker.UndoStack.SetStorageMarker();
          }

        /// <summary>
        /// Undo is off unless asked for, while FromFile and FromString always turn it on.
        /// </summary>
        public static DataCleanRules CreateNew(
            bool enableUndo = false
            )
          {
            var ruleSet = new DataCleanRules()
              {
                _strFileName = string.Empty,
              };

            ruleSet.ResetChangeCount();
            ruleSet.UndoEnabled = enableUndo;
            ruleSet.Loading = false;

            return ruleSet;
          }

        /// <summary>
        /// Reads UTF-8 and detects a byte order mark; after decoding, the set takes the file name,
        /// drops any counts made while decoding, turns undo on and clears Loading. A null decode
        /// result is returned as null, and read errors are not caught.
        /// </summary>
        public static DataCleanRules FromFile(
            string strFileName
            )
          {
            DataCleanRules ruleSet = null;
            CleanerMaintainanceMacros.MigrateFileNameSpace(strFileName);

            using(TextReader txtReader = new StreamReader(strFileName, Encoding.UTF8, true))
              {
                ruleSet = JSON.DecodeFrom<DataCleanRules>(txtReader);

                if( ruleSet != null )
                  {
                    ruleSet._strFileName = strFileName;
                    ruleSet.ResetChangeCount();
                    ruleSet.UndoEnabled = true;
                    ruleSet.Loading = false;
                  }
              }

            return ruleSet;
          }

        /// <summary>
        /// The file is overwritten, not appended to; with bResetChanges the counts go to zero and
        /// the storage marker moves to the current stack position.
        /// </summary>
        public static void ToFile(
            string strFileName,
            DataCleanRules rcSave,
            bool bResetChanges
            )
          {
            using(TextWriter txtWriter = new StreamWriter(strFileName, false, Encoding.UTF8))
                JSON.EncodeTo(rcSave, txtWriter);
              
            if( bResetChanges )
              {
                rcSave.ResetChangeCount();
                rcSave._actionUndoBroker.UndoStack.SetStorageMarker();
              }
          }


        /// <summary>
        /// Null, empty or whitespace input returns null before any decoding; the migrated text
        /// replaces the input, and the result has no file name, so Name gives the fixed label.
        /// </summary>
        public static DataCleanRules FromString(
            string strValue
            )
          {
            DataCleanRules ruleSet = null;

            if( string.IsNullOrWhiteSpace(strValue) )
                return null;

            strValue = CleanerMaintainanceMacros.MigrateStringNameSpace(strValue);

            using(TextReader txtReader = new StringReader(strValue))
              {
                ruleSet = JSON.DecodeFrom<DataCleanRules>(txtReader);

                if( ruleSet != null )
                  {
                    ruleSet._strFileName = string.Empty;
                    ruleSet.ResetChangeCount();
                    ruleSet.UndoEnabled = true;
                    ruleSet.Loading = false;
                  }
              }

            return ruleSet;
          }

        /// <summary>
        /// Same as ToFile but into a string; when bResetChanges is set, rcSave is still marked as
        /// saved even though nothing went to disk.
        /// </summary>
        public static string ToString(
            DataCleanRules rcSave,
            bool bResetChanges
            )
          {
            var strBuilder = new StringBuilder();

            using(TextWriter txtWriter = new StringWriter(strBuilder))
                JSON.EncodeTo(rcSave, txtWriter);

            if( bResetChanges )
              {
                rcSave.ResetChangeCount();
                rcSave._actionUndoBroker.UndoStack.SetStorageMarker();
              }

            return strBuilder.ToString();
          }


        /// <summary>
        /// Path.ChangeExtension replaces any existing extension or adds one, so "rules" gives
        /// "rules.dataclean"; a null name gives null.
        /// </summary>
        public static string CheckFileName(
            string strFileName
            )
          {
            return Path.ChangeExtension(strFileName, ".dataclean");
          }

        #endregion

        #region Private methods

        /// <summary>
        /// Totals this object's counter with each collection's ResetChanges result, reading the
        /// counter before zeroing it.
        /// </summary>
        private int ResetChangeCount(
            )
          {
            int intResult = _intChangeCount
                        + _selectorColumnCollection.ResetChanges() + _selectorRowCollection.ResetChanges()
                        + _operatorColumnCollection.ResetChanges() + _operatorRowCollection.ResetChanges() + _operatorCellCollection.ResetChanges();

            _intChangeCount = 0;

            return intResult;
          }

        #endregion

    }
}
