/*
 * Defines a rule that adds a row, either before or after the rows picked by the inherited row
 * selector. The fill mode decides whether the new row is empty, cloned or built from values. The
 * rule owns a RowColumnCollection of value templates. Clone deep-copies that collection, and
 * CreateProcessor hands the rule to ProcessorOperationRow_Add.
 */
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Processors.Operation.Row.Operators;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules {
    public class RuleOperationRow_Add : RuleOperationRow_Base {
        public enum AddPosition { Before, After }
        public enum AddFill { Empty, Clone, Values }
        
        /// <summary>
        /// New rows go after the selected row by default. The fill mode is left at its first
        /// member, Empty.
        /// </summary>
        private AddPosition _addPosition = AddPosition.After;
        private AddFill _addFill;
        private readonly RowColumnCollection _rowColumnCollection;

        public RuleOperationRow_Add() {
            // The collection is created with this rule as its owner, so edits to it reach the
            // rule's RefreshExecutable.
            _rowColumnCollection = new RowColumnCollection(this);
        }

        private RuleOperationRow_Add(RuleOperationRow_Add ruleCopy) : base(ruleCopy) {
            _addPosition = ruleCopy.Position;
            _addFill = ruleCopy.Fill;
            // Builds a new collection owned by the copy, holding new RowColumn items, so the copy
            // does not share templates with the source.
            _rowColumnCollection = new RowColumnCollection(this, ruleCopy._rowColumnCollection);
        }

        [XmlIgnore]
        public override RuleTypeOperatorRow RuleType => RuleTypeOperatorRow.Add;
        [XmlIgnore]
        public override string TypeName => "Add Row";
        public AddPosition Position {
            get => _addPosition;
            // Position and Fill changes notify but do not refresh executability, because the
            // inherited CanExecute only checks the row selector.
            set => SetAndNotifyChanging(ref _addPosition, value, nameof(Position), NotifyChanging);
        }
        public AddFill Fill {
            get => _addFill;
            set => SetAndNotifyChanging(ref _addFill, value, nameof(Fill), NotifyChanging);
        }
        public RowColumnCollection RowColumns => _rowColumnCollection;

        public override object Clone() {
            return new RuleOperationRow_Add(this);
        }
        public override Processor_Base CreateProcessor() {
            return new ProcessorOperationRow_Add(this);
        }
    }
}
