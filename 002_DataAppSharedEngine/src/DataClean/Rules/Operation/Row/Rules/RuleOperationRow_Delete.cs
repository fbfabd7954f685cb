/*
 * Defines a rule that deletes the rows picked by the inherited row selector. It adds no settings
 * of its own, so its executability is only the base selector check. CreateProcessor hands the rule
 * to ProcessorOperationRow_Delete.
 */
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules {
    public class RuleOperationRow_Delete : RuleOperationRow_Base {
        public RuleOperationRow_Delete() {
        }
        private RuleOperationRow_Delete(RuleOperationRow_Delete ruleCopy) : base(ruleCopy) { }
        [XmlIgnore]
        public override RuleTypeOperatorRow RuleType => RuleTypeOperatorRow.Delete;
        [XmlIgnore]
        public override string TypeName => "Delete Row";
        public override object Clone() {
            return new RuleOperationRow_Delete(this);
        }
        public override Processor_Base CreateProcessor() {
            return new ProcessorOperationRow_Delete(this);
        }
    }
}
