/*
 * Holds how inserted text is applied: at the front, at the end, or as a replacement of all text,
 * with a letter offset for the first two. It writes the matching wording into a StringBuilder as a
 * prefix and a suffix. Edits are reported with their old value to the root element through the
 * owner. Only a change of TextAction refreshes the owner and CanUseOffset.
 */
using System;
using System.Text;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Shared {
    public class Rule_AddTextAction : NotificationObject, ICleanRuleElement {
        public enum Action { AddFront, AddEnd, Replace }
        private readonly ICleanRuleElement _ruleElement;
        private Action _actTextAction;
        private int _nOffset;

        /// <summary>
        /// Both constructors take the owner, which is never changed afterwards. The action starts
        /// as AddFront with offset 0.
        /// </summary>
        internal Rule_AddTextAction(ICleanRuleElement ruleElement) {
            _ruleElement = ruleElement;
        }

        internal Rule_AddTextAction(ICleanRuleElement ruleElement, Rule_AddTextAction ataClone) {
            _ruleElement = ruleElement;
            _actTextAction = ataClone.TextAction;
            _nOffset = ataClone.Offset;
        }

        public Action TextAction {
            get => _actTextAction;
            set {
                if (SetAndNotifyChanging(ref _actTextAction, value, nameof(TextAction), NotifyChange)) {
                    // CanUseOffset depends on the action, so its change is raised alongside the
                    // action's own change.
                    RaisePropertyChanged(nameof(CanUseOffset));
                    _ruleElement.RefreshExecutable();
                }
            }
        }
        public int Offset {
            get => _nOffset;
            set {
                // Negative values are clamped, so -3 is stored as 0. Offset edits do not refresh
                // the owner.
                value = Math.Max(0, value);
                SetAndNotifyChanging(ref _nOffset, value, nameof(Offset), NotifyChange);
            }
        }
        public bool CanUseOffset => _actTextAction != Action.Replace;
        [XmlIgnore]
        ICleanRuleElement ICleanRuleElement.Parent => _ruleElement;
        void ICleanRuleElement.RefreshExecutable() {
            _ruleElement.RefreshExecutable();
        }
        /// <summary>
        /// Writes "Insert " when the offset is above zero and "Add " otherwise. Replace writes
        /// "Replace all text with " whatever the offset is.
        /// </summary>
        public void CompileDescriptionPrefix(StringBuilder sbTarget) {
            switch (_actTextAction) {
                case Action.AddEnd:
                case Action.AddFront:
                    if (_nOffset > 0) {
                        sbTarget.Append("Insert ");
                    } else {
                        sbTarget.Append("Add ");
                    }
                    break;
                case Action.Replace:
                    sbTarget.Append("Replace all text with ");
                    break;
            }
        }
        /// <summary>
        /// For example, AddFront with offset 0 appends ", to Front". AddEnd with 2 appends ", 2
        /// letters from End", and with 1 appends ", 1 letter from End". Replace appends nothing.
        /// </summary>
        public void CompileDescriptionSufix(StringBuilder sbTarget) {
            if (_actTextAction == Action.Replace) {
                return;
            }
            sbTarget.Append(", ");
            if (_nOffset > 0) {
                sbTarget.Append(_nOffset);
                sbTarget.Append(" letter");
                sbTarget.Append((_nOffset > 1) ? "s" : string.Empty);
                sbTarget.Append(" from ");
            } else {
                sbTarget.Append("to ");
            }
            switch (_actTextAction) {
                case Action.AddFront:
                    sbTarget.Append("Front");
                    break;
                case Action.AddEnd:
                    sbTarget.Append("End");
                    break;
            }
        }

        /// <summary>
        /// Finds the root element through the owner and reports the edit with the old value.
        /// Nothing is reported when no root is found.
        /// </summary>
        protected void NotifyChange(string propertyName, object oldValue) {
            var core = _ruleElement.GetRootElement();
            core?.OnValueChanging(this, propertyName, oldValue);
        }
    }
}
