/*
 * Holds one value template for an add-row rule, starting from the template that
 * TokenNameClean.MakeRowTemplate builds for "Value". It is owned by a RowColumnCollection, which
 * attaches itself through SetOwner. Template edits are reported with their old value to the root
 * element of the owner's tree.
 */
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared {
    public class RowColumn : NotificationObject, ICleanRuleElement {
        private ICleanRuleElement _ruleElement;
        private string _valueTemplate;

        public RowColumn() {
            _valueTemplate = TokenNameClean.MakeRowTemplate("Value");
        }

        /// <summary>
        /// Copies only the template and attaches the copy to the given owner.
        /// </summary>
        internal RowColumn(ICleanRuleElement ruleElement, RowColumn ruleCopy) {
            _ruleElement = ruleElement;
            _valueTemplate = ruleCopy.ValueTemplate;
        }

        public string ValueTemplate {
            get => _valueTemplate;
            set => SetAndNotifyChanging(ref _valueTemplate, value, nameof(ValueTemplate), NotifyChange);
        }
        [XmlIgnore]
        ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;
        /// <summary>
        /// Forwards the refresh request to the owner.
        /// </summary>
        void ICleanRuleElement.RefreshExecutable() {
            _ruleElement.RefreshExecutable();
        }

        internal void SetOwner(ICleanRuleElement ruleElement) {
            _ruleElement = ruleElement;
        }

        /// <summary>
        /// Finds the root element through the owner and reports the edit with the old value.
        /// Nothing is reported when no root is found.
        /// </summary>
        private void NotifyChange(string propertyName, object oldValue) {
            var core = _ruleElement.GetRootElement();
            core?.OnValueChanging(this, propertyName, oldValue);
        }
    }
}
