/*
 * Base class for every cell operation rule. It fixes RuleClass to OperatorCell and adds a column
 * selector and a row selector, which are stored only as Guids. The selector objects are resolved
 * on each read through the root element, so they follow whatever that root currently holds.
 * Changing either ID refreshes executability and selector usage counts, and CanExecute requires
 * both IDs to be set.
 */
using System;
using System.Xml.Serialization;
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Processors;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared
{
    public abstract class RuleOperationCell_Base : RuleOperation_Base
	{
	//properties
		private Guid _selectorIDColumn = Guid.Empty;
		private Guid _selectorIDRow = Guid.Empty;
		
	//constructor
		protected RuleOperationCell_Base() : base() { 	}
		protected RuleOperationCell_Base(RuleOperationCell_Base ruleCopy) : base(ruleCopy) {
			_selectorIDColumn = ruleCopy._selectorIDColumn;
			_selectorIDRow = ruleCopy._selectorIDRow;
		}
		
	//read-only properties
		[XmlIgnore]
		public abstract RuleTypeOperatorCell RuleType { get; }
		[XmlIgnore]
		public override RuleClass RuleClass { get { return RuleClass.OperatorCell; } }
		[XmlIgnore]
		public override string ClassName { get { return "Cell Operator"; } }
        [XmlIgnore]
        public RuleSelectionColumn_Base ColumnSelector {
			get {
				var rule = this.GetRootElementFull();
				return (rule?.ResolveColumnSelector(_selectorIDColumn) as RuleSelectionColumn_Base);
			}
		}
        [XmlIgnore]
        public RuleSelectionRow_Base RowSelector {
			get {
				var rule = this.GetRootElementFull();
				return (rule?.ResolveRowSelector(_selectorIDRow) as RuleSelectionRow_Base);
			}
		}
		
		public Guid ColumnSelectorID {
			get {
				return _selectorIDColumn;
			} set {
				// On a change, executability and selector usage counts are refreshed before the ID
				// change is announced.
				if(SetAndNotifyChanging(ref _selectorIDColumn, value, NotifyChanging)) {
					RefreshExecutable();
					RefreshSelectorUsageCount();
					NotifyChanged(nameof(ColumnSelectorID));
				}
			}
		}
		
		public Guid RowSelectorID {
			get {
				return _selectorIDRow;
			} set {
				if(SetAndNotifyChanging(ref _selectorIDRow, value, NotifyChanging)) {
					RefreshExecutable();
					RefreshSelectorUsageCount();
					NotifyChanged(nameof(RowSelectorID));
				}
			}
		}
		
	//methods
		public override bool CanExecute() {
			// Guid.Empty, the default, means unset, so a new rule can't execute until both IDs are
			// assigned. Example: a column ID alone still gives false.
			return _selectorIDColumn != Guid.Empty && _selectorIDRow != Guid.Empty;
		}
	
	}
}
