/*
 * Shared base for column operation rules, which refer to a column selector by Guid. ColumnSelector
 * resolves that ID through the full root element on each read, giving null when there is no root
 * or the result is not a column selector. Setting SelectorID first lets a subclass rewrite the
 * value through CleanSelector, but only while a root is reachable.
 */
using System;
using System.Xml.Serialization;

using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Column.Shared;

using WelmeLio.Core.Common;

namespace DataApp.Shared.Engine.DataClean.Rules.Operation.Column.Shared
{
	public abstract class RuleOperationColumn_Base : RuleOperation_Base
	{
		private Guid _selectorID = Guid.Empty;

		#region << Constructors >>
		protected RuleOperationColumn_Base()
		{
		}
		protected RuleOperationColumn_Base(RuleOperationColumn_Base ruleCopy) : base(ruleCopy)
		{
			_selectorID = ruleCopy._selectorID;
		}
		#endregion

		#region Properties
		[XmlIgnore]
		public override RuleClass RuleClass => RuleClass.OperatorColumn;
		[XmlIgnore]
		public override string ClassName => "Column Operator";
		[XmlIgnore]
		public abstract RuleTypeOperatorColumn RuleType { get; }

		[XmlIgnore]
		public virtual bool NeedsColumnSelector => true;
		[XmlIgnore]
		public RuleSelectionColumn_Base ColumnSelector => this.GetRootElementFull()?.ResolveColumnSelector(_selectorID) as RuleSelectionColumn_Base;

		public Guid SelectorID
		{
			get => _selectorID;
			set
			{
				// With no root the value is stored unchanged. For example, the Add rule turns any
				// ID into Guid.Empty only once it is attached.
				value = _CleanSelector(value);

				if (this.SetAndNotifyChanging(ref _selectorID, value, nameof(SelectorID), NotifyChanging))
				{
					// On a change, executability is refreshed, selector usage is recounted, and
					// then NotifyChanged is raised.
					RefreshExecutable();
					RefreshSelectorUsageCount();
					NotifyChanged(nameof(SelectorID));
				}
			}
		}
		#endregion

		#region Public Methods
		public override bool CanExecute()
		{
			// A subclass that sets NeedsColumnSelector to false passes whatever the ID is;
			// otherwise Guid.Empty blocks execution.
			return !NeedsColumnSelector || _selectorID != Guid.Empty;
		}
		protected virtual Guid CleanSelector(ICleanRuleRoot rootElement, Guid selectorID)
		{
			return selectorID;
		}
		#endregion

		private Guid _CleanSelector(Guid selectorID)
		{
			ICleanRuleRoot root = this.GetRootElement();

			return root != null ? CleanSelector(root, selectorID) : selectorID;
		}
	}
}
