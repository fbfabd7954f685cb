/*
 * Base view model for editing one clean rule of type TRule. It holds the rule and passes the
 * rule's PropertyChanged notices to the overridable OnRuleChanged hook. It looks up the rule's
 * DataCleanRules root once, when the model is built. Rule is exposed both typed and as
 * CleanRule_Base through IEditorPanelCleaner. Cultures supplies a lazily built, name-sorted list
 * of specific cultures. DisposeObject removes the rule handler, so the rule's event no longer
 * refers to this model.
 */
using System.Collections.Generic;
using System.Globalization;
using System.ComponentModel;

using WelmeLio.Core.Common;
using WelmeLio.Core.MVVM.EntityRelationship.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;

using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using System.Linq.Expressions;
using WelmeLio.Core.Extensions;

namespace DataApp.Shared.WPFGUI.EditorCleaner
{
    public class RuleEditorModel_Base<TRule> : BaseComponentViewModel, IEditorPanelCleaner
        where TRule : CleanRule_Base
    {
        private ICleanerContainer _documentContainer;

        private DataCleanRules _dataCleaner;

        private TRule _ruleEdit;

        private List<CultureInfo> _listCultures;

        public RuleEditorModel_Base(ICleanerContainer documentContainer, TRule ruleEdit)
        {
            _documentContainer = documentContainer;
            _ruleEdit = ruleEdit;

            // This subscription is paired with the unsubscribe in DisposeObject. Without that
            // pairing, the rule's event list keeps this model reachable and keeps calling
            // OnRuleChanged.
            _ruleEdit.PropertyChanged += _ruleEdit_PropertyChanged;

            // The root is looked up only here and is never refreshed. DataCleaner stays null, and
            // HaveCleaner is false, when the rule's root is not a DataCleanRules.
            this.ResolveCleaner();
        }

        //// PUBLIC OVERRIDES ------------------------------------------------- ////

        protected override void DisposeObject()
        {
            if (_ruleEdit != null)
            {
                _ruleEdit.PropertyChanged -= _ruleEdit_PropertyChanged;
                // Clearing the field makes a second dispose skip the unhook instead of removing
                // the handler twice.
                _ruleEdit = null;
            }
            base.DisposeObject();
        }

        //// PUBLIC PROPERTIES ------------------------------------------------ ////

        public TRule Rule
        {
            get
            {
                return _ruleEdit;
            }
        }
        CleanRule_Base IEditorPanelCleaner.Rule
        {
            get
            {
                return _ruleEdit;
            }
        }

        public List<CultureInfo> Cultures
        {
            get
            {
                // The list is built on first read and then reused. Every read returns the same
                // list instance, so a caller that changes it changes it for all later readers.
                if (_listCultures == null)
                {
                    _listCultures = new List<CultureInfo>(CultureInfo.GetCultures(CultureTypes.SpecificCultures));
                    _listCultures.Sort(CompareCultureByName);
                }
                return _listCultures;
            }
        }

        public DataCleanRules DataCleaner
        {
            get
            {
                return _dataCleaner;
            }
        }

        public bool HaveCleaner
        {
            get
            {
                return _dataCleaner != null;
            }
        }

        //// PRIVATE METHODS -------------------------------------------------- ////

        protected virtual void OnRuleChanged(string propertyName)
        {
        }

        /// <summary>
        /// The base OnRuleChanged does nothing, so only subclasses that override it react to rule
        /// edits.
        /// </summary>
        private void _ruleEdit_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            this.OnRuleChanged(e.PropertyName);
        }

        private int CompareCultureByName(CultureInfo x, CultureInfo y)
        {
            // The comparison is ordinal on DisplayName, so order follows character codes rather
            // than culture collation. For example, a name starting with "Z" sorts before one
            // starting with "a".
            return string.CompareOrdinal(x.DisplayName, y.DisplayName);
        }

        private void ResolveCleaner()
        {
            _dataCleaner = _ruleEdit.GetRootElement() as DataCleanRules;
        }
    }
}
