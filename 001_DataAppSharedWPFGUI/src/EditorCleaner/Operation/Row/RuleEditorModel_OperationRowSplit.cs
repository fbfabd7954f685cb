/*
 * View model for the row-split rule editor. It offers row selectors without header selectors and
 * the display list of AddFill values. It exposes EnableSplitOnText from the rule's IsText check.
 * Because that check may depend on any property, the view model raises EnableSplitOnText again
 * after every rule change.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Helper;
using System;
using System.Collections.Generic;
using System.Linq;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row
{
	public class RuleEditorModel_OperationRowSplit : RuleEditorModel_Base<RuleOperationRow_Split>
	{
		public RuleEditorModel_OperationRowSplit(ICleanerContainer documentContainer, RuleOperationRow_Split ruleEdit) : base(documentContainer, ruleEdit)
		{
			this._listContainers.Load(from cont in DataCleaner.RowSelectors
			where !(cont is RuleSelectionRow_Header)
			select cont);
		}

		protected override void DisposeObject()
		{
			base.DisposeObject();
		}

		public BoundCollection<RuleSelectionRow_Base> RowSelectors
		{
			get
			{
				return this._listContainers;
			}
		}

		public IEnumerable<ListEntry<RuleOperationRow_Split.AddFill>> AddFills
		{
			get
			{
				return Enum<RuleOperationRow_Split.AddFill>.GetDisplayList();
			}
		}

		public bool EnableSplitOnText
		{
			get
			{
				return base.Rule.IsText();
			}
		}

		protected override void OnRuleChanged(string propertyName)
		{
			// Raised for every property name, not just a chosen one, so the flag stays current
			// whatever IsText reads.
			this.RaisePropertyChanged("EnableSplitOnText");
			base.OnRuleChanged(propertyName);
		}

		private readonly BoundCollection<RuleSelectionRow_Base> _listContainers = new BoundCollection<RuleSelectionRow_Base>();
	}
}
