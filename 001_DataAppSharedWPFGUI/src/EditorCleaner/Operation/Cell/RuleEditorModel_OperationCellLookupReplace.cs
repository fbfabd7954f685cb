/*
 * Edits a lookup-and-replace cell rule whose find/replace pairs are held in Rule.LookupItems and
 * shown through a grid model. Three commands change those pairs: one edits them in an inline table
 * editor, one clears them, and one imports them from a CSV source. Each command finishes by
 * assigning a whole new collection to Rule.LookupItems. The "LookupItems" branch of OnRuleChanged
 * then points the grid at the rule's current collection. The constructor does the first binding
 * through the dispatcher rather than directly.
 */
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.ExchangeEdit.Extensions;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Helper;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Model;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Common;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditorModel_OperationCellLookupReplace
        : RuleEditorModel_Base<RuleOperationCell_LookupReplace>
    {
        /// <summary>
        /// Single grid model for the editor's lifetime; its DataSource is reassigned after every
        /// LookupItems change and set to null on dispose.
        /// </summary>
        readonly Model.LookupItemGridModel _lookupItemGridModel;
        /// <summary>
        /// Command fields start null and are filled on the first read of the matching Command
        /// property, after which that instance is reused.
        /// </summary>
        RelayCommand _cmdEditItems;
        RelayCommand _cmdClearItems;
        RelayCommand _cmdImportItems;

        public RuleEditorModel_OperationCellLookupReplace(
            ICleanerContainer documentContainer, RuleOperationCell_LookupReplace ruleEdit)
            : base(documentContainer, ruleEdit)
        {
            _lookupItemGridModel = new Model.LookupItemGridModel();
            _lookupItemGridModel.KeyName = "Find";
            _lookupItemGridModel.ValueName = "Replace";

            // Queues the first grid binding at Render priority instead of running it inline, so
            // the grid is filled after the constructor has returned.
            System.Windows.Application.Current.Dispatcher.BeginInvoke(
                System.Windows.Threading.DispatcherPriority.Render,
                new Action(this._List_AfterChange));
        }

        protected override void DisposeObject()
        {
            // Detaches the grid from the rule's collection before base disposal runs.
            _lookupItemGridModel.DataSource = null;
            base.DisposeObject();
        }

        /// <summary>
        /// Whole-word matching only applies when the rule does not match the whole cell;
        /// OnRuleChanged raises this when WholeCell changes.
        /// </summary>
        public bool EnableWholeWord { get { return !Rule.WholeCell; } }
        public Model.LookupItemGridModel ViewGrid { get { return _lookupItemGridModel; } }
        public IEnumerable<ListEntry<RuleOperationCell_LookupReplace.SearchOptions>> SearchOptions { get { return Enum<RuleOperationCell_LookupReplace.SearchOptions>.GetDisplayList(); } }

        public ICommand CommandEditItems
        {
            get
            {
                return _cmdEditItems ?? (_cmdEditItems =
                    new RelayCommand(this.ActionEditItems, this.CanEditItems));
            }
        }
        public ICommand CommandClearItems
        {
            get
            {
                return _cmdClearItems ?? (_cmdClearItems =
                    new RelayCommand(this.ActionClearItems, this.CanClearItems));
            }
        }
        public ICommand CommandImportItems
        {
            get
            {
                return _cmdImportItems ?? (_cmdImportItems =
                    new RelayCommand(this.ActionImportItems, this.CanImportItems));
            }
        }

        private void ActionEditItems(object objParam)
        {
            // Copies the current pairs into a two-column table. The using block disposes that
            // table once ShowViewInline returns, so the editor must be finished with it by then.
            using (var lookupTable = LookupItemHelper.ToTable(Rule.LookupItems, "Find", "Replace"))
            {
                var importParameters = new TableEditorParams()
                {
                    TableName = "Fill Lookup Data",
                    DataSource = lookupTable,
                    Configuration = new Engine.ExchangeEdit.Configuration.ConfigurationCSV(),
                    GesturesPath = Engine.Constant.FilePath.Gestures_GetPath(this.AppEnvironment),
                    SaveFunction = _SaveTable
                };
                // The dialog result is ignored here; edits reach the rule only when the editor
                // calls _SaveTable.
                this.ViewManager.ShowViewInline<WindowTableEditorModel>(null,
                    re => re.Parameters = importParameters);
            }
        }
        /// <summary>
        /// Replaces the whole pair collection with the table's contents and reports success to the
        /// editor by returning true.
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
            // Assigns a fresh empty collection instead of emptying the existing one, so the
            // LookupItems change path runs as it does for the other commands.
            Rule.LookupItems = new Engine.DataClean.Rules.Operation.Cell.Shared.LookupItemCollection();
        }
        private bool CanClearItems(object objParam)
        {
            // Clearing is offered only while at least one pair exists.
            return Rule.LookupItems.Count > 0;
        }
        private void ActionImportItems(object objParam)
        {
            // The order of the target columns matters: mapped index 0 becomes the find text and
            // index 1 the replace text.
            var columns = new ColumnCollection();
            columns.Add("Find");
            columns.Add("Replace");

            var importParameters = new ViewWindow.ImportCSV.Params.ImportCSVParams()
            {
                TargetColumns = columns,
                Configuration = new Engine.ExchangeEdit.Configuration.ConfigurationCSV(),
                ImportSource = null
            };

            bool? dr = this.ViewManager.ShowViewInline<ViewWindow.ImportCSV.WindowImportCSVModel>(null,
                re => re.Parameters = importParameters);
            // A null or false result means the import dialog did not confirm, so nothing changes.
            if (dr == true)
            {
                using (Engine.ExchangeEdit.Interface.ISource srcAdaptor
                    = importParameters.CreateAdaptor().CreateSource())
                {
                    var srcMapping = importParameters.MakeDestToSourceMappings();
                    // The mapping must cover both target columns; any other length imports nothing
                    // and leaves the rule as it was.
                    if (srcMapping.Length == 2)
                    {
                        // The new collection is seeded with the current pairs and is assigned to
                        // the rule only after loading completes.
                        var previewFields = new Engine.DataClean.Rules.Operation.Cell.Shared.LookupItemCollection(Rule.LookupItems);

                        // The schema is opened before any mapped rows are read.
                        srcAdaptor.OpenSchema();
                        // Rows with any null or empty cell are skipped. For example ("abc", "") is
                        // dropped, while ("abc", "xyz") becomes the pair abc → xyz.
                        previewFields.Load(
                            from row in srcAdaptor.ReadMappedRows(srcMapping, row =>
                                { return row.All(cell => !string.IsNullOrEmpty(cell)); })
                            select new Engine.DataClean.Rules.Operation.Cell.Shared.LookupItem(
                                row[0], row[1]));

                        Rule.LookupItems = previewFields;
                    }
                }
            }
        }
        private bool CanImportItems(object objParam)
        {
            return true;
        }

        /// <summary>
        /// Maps rule property changes to view updates: WholeCell re-raises EnableWholeWord, and
        /// LookupItems rebinds the grid. The base handler runs afterwards for every name.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            switch (propertyName)
            {
                case "WholeCell": this.RaisePropertyChanged("EnableWholeWord"); break;
                case "LookupItems": _List_AfterChange(); break;
            }
            base.OnRuleChanged(propertyName);
        }

        /// <summary>
        /// Called from the deferred constructor step and after each LookupItems change; it also
        /// resizes the columns to fit the new data.
        /// </summary>
        private void _List_AfterChange()
        {
            _lookupItemGridModel.DataSource = Rule.LookupItems;
            _lookupItemGridModel.AutoSizeColumns(true);
        }
    }
}
