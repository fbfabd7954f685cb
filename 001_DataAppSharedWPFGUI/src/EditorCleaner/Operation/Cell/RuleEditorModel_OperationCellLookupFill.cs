/*
 * Editor view model for a lookup-fill cell rule. The rule's key-value items appear in a grid and
 * are changed through three commands. Edit turns the items into a two-column Key/Value table and
 * opens a table editor; on save, the rule's collection is replaced by one rebuilt from the table.
 * Import runs a CSV import dialog mapped to the same two columns and assigns a new collection,
 * built from the current items and loaded with the imported rows; Clear assigns an empty one. Each
 * assignment reaches OnRuleChanged as LookupItems, which binds the grid to the rule's current
 * collection again.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
	using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
	using DataApp.Shared.Engine.ExchangeEdit.Configuration;
	using DataApp.Shared.Engine.ExchangeEdit.Extensions;
	using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
	using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Helper;
	using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Model;
	using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
	using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;
	using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
	using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
	using WelmeLio.Core.MVVM.Extensions;
	using WelmeLio.Core.MVVM.Helper;
	using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
	using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
	using System;
	using System.Linq;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;

	public class RuleEditorModel_OperationCellLookupFill
		: RuleEditorModel_Base<RuleOperationCell_LookupFill>
	{
		/// <summary>
		/// Grid model that _List_AfterChange binds to the rule's LookupItems and that DisposeObject
		/// detaches.
		/// </summary>
		private readonly LookupItemGridModel _lookupItemGridModel;

		public RuleEditorModel_OperationCellLookupFill(ICleanerContainer documentContainer, RuleOperationCell_LookupFill ruleEdit)
			: base(documentContainer, ruleEdit)
		{
			_lookupItemGridModel = new LookupItemGridModel();

			// Queued on the application dispatcher at Render priority instead of called directly,
			// so the first grid binding and column autosize run after the constructor has
			// returned.
			Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, new Action(_List_AfterChange));
		}

		protected override void DisposeObject()
		{
			// The grid's DataSource is cleared so it no longer refers to the rule's collection
			// after disposal.
			_lookupItemGridModel.DataSource = null;
			base.DisposeObject();
		}

		public LookupItemGridModel ViewGrid
		{
			get
			{
				return _lookupItemGridModel;
			}
		}

		private RelayCommand _cmdEditItems;
		public ICommand CommandEditItems
		{
			get
			{
				return _cmdEditItems ?? (_cmdEditItems = new RelayCommand(ActionEditItems, CanEditItems));
			}
		}

		private RelayCommand _cmdClearItems;
		public ICommand CommandClearItems
		{
			get
			{
				return _cmdClearItems ?? (_cmdClearItems = new RelayCommand(ActionClearItems, CanClearItems));
			}
		}

		private RelayCommand _cmdImportItems;
		public ICommand CommandImportItems
		{
			get
			{
				return _cmdImportItems ?? (_cmdImportItems = new RelayCommand(ActionImportItems, CanImportItems));
			}
		}

		private void ActionEditItems(object objParam)
		{
			// The using block disposes the table once ShowViewInline returns.
			using (var theSource = LookupItemHelper.ToTable(Rule.LookupItems, "Key", "Value"))
			{
				TableEditorParams importParameters = new TableEditorParams()
				{
					TableName = "Fill Lookup Data",
					DataSource = theSource,
					Configuration = new ConfigurationCSV(),
					GesturesPath = DataApp.Shared.Engine.Constant.FilePath.Gestures_GetPath(AppEnvironment),
					SaveFunction = _SaveTable
				};
				ViewManager.ShowViewInline<WindowTableEditorModel>(null, window => window.Parameters = importParameters);
			}
		}

		/// <summary>
		/// Save callback for the table editor. The edited table replaces the rule's items with a
		/// new collection, which reaches OnRuleChanged as LookupItems and rebinds the grid; it
		/// reports true each time.
		/// </summary>
		private bool _SaveTable(IReportSource tableSource)
		{
			Rule.LookupItems = LookupItemHelper.FromTable(tableSource);
			return true;
		}

		private bool CanEditItems(object objParam)
		{
			return true;
		}

		private void ActionClearItems(object objParam)
		{
			Rule.LookupItems = new LookupItemCollection();
		}

		/// <summary>
		/// Clear is enabled only while the rule holds at least one item.
		/// </summary>
		private bool CanClearItems(object objParam)
		{
			return Rule.LookupItems.Count > 0;
		}

		private void ActionImportItems(object objParam)
		{
			var columnCollection = new ColumnCollection();
			columnCollection.Add("Key");
			columnCollection.Add("Value");
			ImportCSVParams importParameters = new ImportCSVParams()
			{
				TargetColumns = columnCollection,
				Configuration = new ConfigurationCSV(),
				ImportSource = null
			};
			// Nothing is read unless the import dialog returns true.
			if (ViewManager.ShowViewInline<WindowImportCSVModel>(null, window => window.Parameters = importParameters) == true)
			{
				var theAdaptor = importParameters.CreateAdaptor();
				using (var theSource = theAdaptor.CreateSource())
				{
					var theMappings = importParameters.MakeDestToSourceMappings();
					// Both Key and Value must be mapped; any other mapping count skips the import
					// and leaves the items as they are.
					if (theMappings.Length == 2)
					{
						// The new collection is built from the current items, and it is this new
						// collection that is assigned, so the rule's LookupItems setter runs.
						var theItems = new LookupItemCollection(Rule.LookupItems);

						theSource.OpenSchema();
						// Rows with any null or empty cell are dropped, so a row of "A" and ""
						// adds nothing; each kept row becomes a LookupItem made from its first and
						// second mapped cells.
						theItems.Load(theSource
							.ReadMappedRows(theMappings, row => row.All(cell => !String.IsNullOrEmpty(cell)))
							.Select(row => new LookupItem(row[0], row[1])));
						Rule.LookupItems = theItems;
					}
				}
			}
		}

		private bool CanImportItems(object objParam)
		{
			return true;
		}

		protected override void OnRuleChanged(string propertyName)
		{
			if (propertyName == "LookupItems")
			{
				_List_AfterChange();
			}
			base.OnRuleChanged(propertyName);
		}

		/// <summary>
		/// Binds the grid to whatever collection the rule holds now and asks it to autosize its
		/// columns.
		/// </summary>
		private void _List_AfterChange()
		{
			_lookupItemGridModel.DataSource = Rule.LookupItems;
			_lookupItemGridModel.AutoSizeColumns(true);
		}
	}
}
