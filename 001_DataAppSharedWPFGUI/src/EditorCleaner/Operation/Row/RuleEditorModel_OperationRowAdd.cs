/*
 * View model behind the editor for a rule that adds rows. The constructor fills a list of row
 * selectors, leaving out header selectors, and links the rule's RowColumns to a bound collection
 * that wraps each RowColumn in an ItemSelect for the view. The add and edit-template commands are
 * enabled only while EnableValues is true, which holds when the rule's Fill is Values, and the
 * property is raised again whenever Fill changes. Add and delete change the rule's own
 * collections, and the adaptor links those to the view collection. DisposeObject detaches the
 * handler and releases the adaptor before the base cleanup runs.
 */
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Interface;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Row.Shared;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Selectors;
using DataApp.Shared.Engine.DataClean.Rules.Selection.Row.Shared;
using DataApp.Shared.Engine.Scripting.Token;
using DataApp.Shared.Engine.Scripting.Token.Constant;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.Text.Scripting;
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Row
{
	public class RuleEditorModel_OperationRowAdd : RuleEditorModel_Base<RuleOperationRow_Add>
	{
		public RuleEditorModel_OperationRowAdd(ICleanerContainer documentContainer, RuleOperationRow_Add ruleEdit) : base(documentContainer, ruleEdit)
		{
			// This runs after the field initializers, so _listContainers already exists here.
			this._listContainers.Load(from cont in DataCleaner.RowSelectors
			where !(cont is RuleSelectionRow_Header)
			select cont);
			// The factory runs once for each RowColumn that enters the collection and gives it an
			// ItemSelect wrapper for the view.
			this._viewRowColumns = new BoundItemCollection<RowColumn, ItemList<RowColumn>>((RowColumn rule) => new ItemSelect<RowColumn>(rule));
			this._viewRowColumnsAdaptor = new ObservableToBoundAdaptor<RowColumn, ItemList<RowColumn>>(ruleEdit.RowColumns, this._viewRowColumns, true);
			this._viewRowColumns.CollectionChanged += this._viewRowColumns_CollectionChanged;
		}

		protected override void DisposeObject()
		{
			this._viewRowColumns.CollectionChanged -= this._viewRowColumns_CollectionChanged;
			// After the first dispose the field is null, so a second call skips this block.
			if (this._viewRowColumnsAdaptor != null)
			{
				this._viewRowColumnsAdaptor.Dispose();
				this._viewRowColumnsAdaptor = null;
			}
			base.DisposeObject();
		}

		public BoundItemCollection<RowColumn, ItemList<RowColumn>> ViewColumns
		{
			get
			{
				return this._viewRowColumns;
			}
		}

		public BoundCollection<RuleSelectionRow_Base> RowSelectors
		{
			get
			{
				return this._listContainers;
			}
		}

		public IEnumerable<ListEntry<RuleOperationRow_Add.AddPosition>> AddPositions
		{
			get
			{
				return Enum<RuleOperationRow_Add.AddPosition>.GetDisplayList();
			}
		}

		public IEnumerable<ListEntry<RuleOperationRow_Add.AddFill>> AddFills
		{
			get
			{
				return Enum<RuleOperationRow_Add.AddFill>.GetDisplayList();
			}
		}

		public bool EnableValues
		{
			get
			{
				// A null Rule compares unequal and gives false instead of throwing.
				return this.Rule?.Fill == RuleOperationRow_Add.AddFill.Values;
			}
		}

		public ICommand CommandAddValue
		{
			get
			{
				// The command is built on first access and cached, so every binding gets the same
				// instance.
				return this._cmdAddValue ?? (this._cmdAddValue = new RelayCommand(this.ActionAddValue, this.CanAddValue));
			}
		}

		private void ActionAddValue(object objParam)
		{
			// The new RowColumn goes into the rule, not into _viewRowColumns; the adaptor made in
			// the constructor is what connects the two.
			base.Rule.RowColumns.Add(new RowColumn());
		}

		private bool CanAddValue(object objParam)
		{
			return this.EnableValues;
		}

		public ICommand CommandEditTemplate
		{
			get
			{
				return this._cmdEditTemplate ?? (this._cmdEditTemplate = new RelayCommand(this.ActionEditTemplate, this.CanEditTemplate));
			}
		}

		private void ActionEditTemplate(object objParam)
		{
			// The parameter must be the view's ItemList wrapper; any other value, or null, makes
			// this a no-op.
			ItemList<RowColumn> itemList = objParam as ItemList<RowColumn>;
			if (itemList == null)
			{
				return;
			}
			TokenProcessor tokenProcessor = TokenMacro.CreateDemo(TokenAreaClean.Cell);
			// The preview delegate resolves the template against a demo processor set up for the
			// cell area, and FilterField hides some fields from the editor.
			EditorTokenParameters editorTokenParameters = new EditorTokenParameters(tokenProcessor.Resolver, this.FilterField, (string template) => tokenProcessor.ResolveStringTokens(template, "#Missing#"), "New Value");
			editorTokenParameters.FieldTemplate = itemList.Model.ValueTemplate;
			// Only an explicit true result writes the template back; false or null leaves the rule
			// unchanged.
			if (base.ViewManager.ShowViewInline<WindowEditorTokenModel>(this, re => re.Parameters = editorTokenParameters) == true)
			{
				itemList.Model.ValueTemplate = editorTokenParameters.FieldTemplate;
			}
		}

		private bool CanEditTemplate(object objParam)
		{
			return this.EnableValues;
		}

		public RelayCommand CommandDelete
		{
			get
			{
				return this._cmdDelete ?? (this._cmdDelete = new RelayCommand(this.ActionDelete, this.CanDelete));
			}
		}

		private void ActionDelete(object objParam)
		{
			ItemList<RowColumn> itemList = objParam as ItemList<RowColumn>;
			if (itemList == null)
			{
				return;
			}
			// The row is removed through its own container, with its index found from the model
			// instance.
			ICleanRuleContainer container = itemList.Model.GetContainer();
			int index = container.IndexOf(itemList.Model);
			container.RemoveAt(index);
		}

		private bool CanDelete(object objParam)
		{
			// Delete is enabled for any parameter, even when values are disabled.
			return true;
		}

		private void _viewRowColumns_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
		{
		}

		protected override void OnRuleChanged(string propertyName)
		{
			// EnableValues depends only on Fill, so only that property change triggers a refresh
			// of its bindings.
			if (propertyName == "Fill")
			{
				this.RaisePropertyChanged("EnableValues");
			}
			base.OnRuleChanged(propertyName);
		}

		private bool FilterField(string fieldName)
		{
			// For example, a field named "SystemTypeCode" is hidden, while "Name" is shown.
			return !fieldName.Contains("SystemType");
		}

		private readonly BoundItemCollection<RowColumn, ItemList<RowColumn>> _viewRowColumns;

		private ObservableToBoundAdaptor<RowColumn, ItemList<RowColumn>> _viewRowColumnsAdaptor;

		private RelayCommand _cmdAddValue;

		private RelayCommand _cmdEditTemplate;

		private RelayCommand _cmdDelete;

		private readonly BoundCollection<RuleSelectionRow_Base> _listContainers = new BoundCollection<RuleSelectionRow_Base>();
	}
}
