/*
 * Hosts one clean rule as the root of its element tree, so that the rule's value and container
 * changes are reported back here through the ICleanRuleRoot methods. Setting HostedCleanerRule
 * clears the old rule's owner and makes this host the new rule's owner. Each reported change is
 * pushed onto the undo stack as an undo action when undo is enabled and the broker is not
 * replaying an undo or redo. It is then forwarded to CleanerChanged subscribers. Unlike the full
 * rule set, this host has no loading flag, so it counts and records every change it is told of.
 */
using DataApp.Shared.Engine.DataClean.Events;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.UndoAction;

using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.Collections.Events;

using System;
using System.Xml.Serialization;

namespace DataApp.Shared.Engine.DataClean
{
    /// <summary>
    /// Root with no parent for a single rule; it owns its own undo broker, created in each
    /// constructor, and pushes straight onto that broker's stack.
    /// </summary>
    public class DataCleanCellRuleHost : ICleanRuleRoot
      {

        #region Constructor, Destructor, Dispose

        public DataCleanCellRuleHost()
          {
            _actionUndoBroker = new ActionUndoBroker();
          }

        private DataCleanCellRuleHost(DataCleanRules ruleSetCopy)
          {
            _actionUndoBroker = new ActionUndoBroker();
          }

        #endregion


        #region Properties

        public DataApp.Shared.Engine.DataClean.Rules.CleanRule_Base HostedCleanerRule
          {
            get
              {
                return _currentCleanerRule;
              }

            set
              {
                // Reassigning the same rule is skipped, so its owner is not cleared and set again;
                // null on either side is allowed, and a null value just detaches the current rule.
                if( !Object.Equals(_currentCleanerRule, value) )
                  {
                    // The old rule's owner is cleared first, so it stops reporting into this host
                    // before the new rule takes its place.
                    if( _currentCleanerRule != null )
                        _currentCleanerRule.SetOwner(null);

                    _currentCleanerRule = value;

                    if( _currentCleanerRule != null )
                        _currentCleanerRule.SetOwner(this);
                  }
              }
          }

                [XmlIgnore]
        public ActionUndoBroker UndoBroker
          {
            get
              {
                return _actionUndoBroker;
              }
          }

                /// <summary>
                /// Off by default; while off, changes are still counted and raised as events, but
                /// no undo actions are pushed.
                /// </summary>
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

                /// <summary>
                /// Counts OnValueChanging calls only; container adds, removes and moves leave it
                /// unchanged.
                /// </summary>
                [XmlIgnore]
        public int ChangeCount
          {
            get
              {
                return _intChangeCount;
              }
          }

                 /// <summary>
                 /// A null parent marks this host as the top of the element tree.
                 /// </summary>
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

        #endregion



        #region Fields

        private int _intChangeCount = 0;
        private readonly ActionUndoBroker _actionUndoBroker;
        private bool _undoEnabled = false;
        private DataApp.Shared.Engine.DataClean.Rules.CleanRule_Base _currentCleanerRule = null;

        #endregion


        #region Interface ICleanRuleRoot

        /// <summary>
        /// The value passed in at the Changing stage is stored with the sender and property name;
        /// the UndoRedo check stops the property sets made while replaying an undo or redo from
        /// pushing new entries.
        /// </summary>
        void ICleanRuleRoot.OnValueChanging(ICleanRuleElement sender, string propertyName, object value)
          {
            _intChangeCount++;

            if( _undoEnabled && !_actionUndoBroker.UndoRedo )
                _actionUndoBroker.UndoStack.Push(new UndoElementProperty(sender, propertyName, value));

            OnCleanerChanged(CleanerChangeAction.Changing, sender, propertyName);
          }

        void ICleanRuleRoot.OnValueChanged(ICleanRuleElement sender, string propertyName)
          {
            OnCleanerChanged(CleanerChangeAction.Changed, sender, propertyName);
          }


        /// <summary>
        /// Only Add and Remove get undo actions; Clear is raised as an event but pushes nothing.
        /// </summary>
        void ICleanRuleRoot.OnContainerChange(ICleanRuleContainer sender, CollectionChangeAction changeAction, int intPosition)
          {
            if( _undoEnabled && !_actionUndoBroker.UndoRedo )
              {
                switch(changeAction)
                  {
                    case CollectionChangeAction.Add:
                        _actionUndoBroker.UndoStack.Push(new UndoContainerAdd(sender, intPosition));
                        break;

                    case CollectionChangeAction.Remove:
                        // UndoContainerRemove reads sender[intPosition] when constructed, so the
                        // element must still stand at that position when this callback runs.
                        _actionUndoBroker.UndoStack.Push(new UndoContainerRemove(sender, intPosition));
                        break;
                  }
              }

            // Added reports the new element read back from its position; Remove and Clear report
            // Removed with a null element.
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
        /// Only Move is handled here; intOtherIndex is the destination, as UndoContainerMove takes
        /// it, so the event reports the element at its new position.
        /// </summary>
        void ICleanRuleRoot.OnContainerChange(ICleanRuleContainer sender, CollectionChangeAction changeAction, int intPosition, int intOtherIndex)
          {
            if( _undoEnabled && !_actionUndoBroker.UndoRedo && changeAction == CollectionChangeAction.Move )
                _actionUndoBroker.UndoStack.Push(new UndoContainerMove(sender, intPosition, intOtherIndex));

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
        /// Resolves the sender to its element and looks up that element's container before raising;
        /// the lookup runs only when there is a subscriber.
        /// </summary>
        protected virtual void OnCleanerChanged(CleanerChangeAction changeAction, ICleanRuleElement jobElement, string propertyName)
          {
            if( _evntCleanerChanged != null )
              {
                jobElement = jobElement.GetElement();
                _evntCleanerChanged(this, new CleanerChangeEventArgs(changeAction, jobElement.GetContainer(), jobElement, propertyName));
              }
          }

        /// <summary>
        /// Used for container changes, where the container and element are already known and no
        /// property name applies.
        /// </summary>
        protected virtual void OnCleanerChanged(CleanerChangeAction changeAction, ICleanRuleContainer jobContainer, ICleanRuleElement jobRule)
          {
            if( _evntCleanerChanged != null )
                _evntCleanerChanged(this, new CleanerChangeEventArgs(changeAction, jobContainer, jobRule));
          }

        #endregion



    }
}
