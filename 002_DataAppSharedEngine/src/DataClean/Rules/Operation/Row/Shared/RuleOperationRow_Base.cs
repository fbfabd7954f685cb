/*
 * Serves as the base for row operation rules. It keeps the ID of the row selection rule that picks
 * the rows to act on, and resolves that ID through the root element when RowSelector is read.
 * CanExecute only requires a non-empty ID. The split rule adds its own checks and then calls this
 * one, while the add and delete rules inherit it unchanged.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared {
    public abstract class RuleOperationRow_Base : RuleOperation_Base {
        private Guid _selectorID = Guid.Empty;

        protected RuleOperationRow_Base() {
        }

        protected RuleOperationRow_Base(RuleOperationRow_Base ruleCopy) : base(ruleCopy) {
            _selectorID = ruleCopy._selectorID;
        }
        [XmlIgnore]
        public override RuleClass RuleClass => RuleClass.OperatorRow;
        [XmlIgnore]
        public abstract RuleTypeOperatorRow RuleType { get; }
        [XmlIgnore]
        public override string ClassName => "Row Operator";
        [XmlIgnore]
        public RuleSelectionRow_Base RowSelector => this.GetRootElementFull()?.ResolveRowSelector(_selectorID) as RuleSelectionRow_Base;
        public Guid SelectorID {
            get => _selectorID;
            set {
                // On a real change, the rule refreshes executability and the selector usage counts
                // before announcing SelectorID as changed.
                if (SetAndNotifyChanging(ref _selectorID, value, nameof(SelectorID), base.NotifyChanging)) {
                    RefreshExecutable();
                    RefreshSelectorUsageCount();
                    NotifyChanged(nameof(SelectorID));
                }
            }
        }

        public override bool CanExecute() {
            return _selectorID != Guid.Empty;
        }
    }
}
