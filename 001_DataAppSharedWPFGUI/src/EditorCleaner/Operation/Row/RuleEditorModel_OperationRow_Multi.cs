/*
 * View model for editing several row operation rules at once. The constructor loads the non-header
 * row selectors and seeds _selectionRow from the rules' SelectorID values, with Guid.Empty passed
 * as the default. Setting RowSelectorID writes the new value back into SelectorID on every rule,
 * but only when the value has really changed.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Helper;
using System;
using System.Linq;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row
{
	public class RuleEditorModel_OperationRow_Multi : RuleEditorModel_BaseMulti<RuleOperationRow_Base>
	{
		public RuleEditorModel_OperationRow_Multi(ICleanerContainer documentContainer, RuleOperationRow_Base[] rulesEdit) : base(documentContainer, rulesEdit)
		{
			this._listContainers.Load(from cont in DataCleaner.RowSelectors
			where !(cont is RuleSelectionRow_Header)
			select cont);
			// The field is named by string, so renaming _selectionRow without changing this text
			// breaks the seeding.
			base.UpdateMultiField<RuleEditorModel_OperationRow_Multi, Guid>(this, "_selectionRow", from r in this.Rules
			select r.SelectorID, Guid.Empty);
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

		public Guid RowSelectorID
		{
			get
			{
				return this._selectionRow;
			}
			set
			{
				if (base.SetAndNotify<Guid>(ref this._selectionRow, value, "RowSelectorID"))
				{
					// SetAndNotify returned true, so the value changed; setting the same Guid
					// again writes nothing to the rules.
					base.UpdateMultiFieldSource<RuleOperationRow_Base, Guid>(this.Rules, "SelectorID", value);
				}
			}
		}

		private Guid _selectionRow;

		private readonly BoundCollection<RuleSelectionRow_Base> _listContainers = new BoundCollection<RuleSelectionRow_Base>();
	}
}
