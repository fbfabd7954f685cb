/*
 * Immutable payload describing a change to a clean rule. It records the kind of action, the
 * container, the rule element and, optionally, the name of the property that changed. All four
 * values are set once by a constructor and are exposed read-only.
 */
using System;
using DataApp.Shared.Engine.DataClean.Rules.Interface;

namespace DataApp.Shared.Engine.DataClean.Events
{
    public class CleanerChangeEventArgs
    {
        #region Local Variables

        private readonly CleanerChangeAction _changeAction;
        private readonly ICleanRuleContainer _jobContainer;
        private readonly ICleanRuleElement _jobRule;
        private readonly String _propertyName;

        #endregion

        #region Constructors

        public CleanerChangeEventArgs(CleanerChangeAction changeAction, ICleanRuleContainer jobContainer, ICleanRuleElement jobRule, String propertyName)
        {
            _changeAction = changeAction;
            _jobContainer = jobContainer;
            _jobRule = jobRule;
            _propertyName = propertyName;
        }

        /// <summary>
        /// Use this overload for changes that do not concern a single property; PropertyName is
        /// then null.
        /// </summary>
        public CleanerChangeEventArgs(CleanerChangeAction changeAction, ICleanRuleContainer jobContainer, ICleanRuleElement jobRule) : this(changeAction, jobContainer, jobRule, null)
        {
        }

        #endregion

        #region Properties

        public CleanerChangeAction Action
        {
            get { return _changeAction; }
        }

        /// <summary>
        /// Exposes the rule element under the name Item.
        /// </summary>
        public ICleanRuleElement Item
        {
            get { return _jobRule; }
        }

        public ICleanRuleContainer Container
        {
            get { return _jobContainer; }
        }

        public String PropertyName
        {
            get { return _propertyName; }
        }

        #endregion
    }
}
