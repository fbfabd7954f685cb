/*
 * View model for the row-delete rule editor. It only offers the list of row selectors without
 * header selectors, and its dispose override just calls the base.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using System.Linq;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row
{
	public class RuleEditorModel_OperationRowDelete : RuleEditorModel_Base<RuleOperationRow_Delete>
	{
		public RuleEditorModel_OperationRowDelete(ICleanerContainer documentContainer, RuleOperationRow_Delete ruleEdit) : base(documentContainer, ruleEdit)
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

		/// <summary>
		/// The initializer runs before the constructor body, so the Load call there finds the
		/// collection ready.
		/// </summary>
		private readonly BoundCollection<RuleSelectionRow_Base> _listContainers = new BoundCollection<RuleSelectionRow_Base>();
	}
}
