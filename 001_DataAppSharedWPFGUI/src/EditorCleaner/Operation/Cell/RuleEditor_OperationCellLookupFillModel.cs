/*
 * Backs the editor for a lookup-fill cell rule. It binds a grid model to the rule's LookupItems
 * and offers three commands that assign a new collection to that property: editing the items in a
 * table editor, emptying them, or importing rows from a CSV file. OnRuleChanged rebinds the grid
 * whenever LookupItems changes, so the commands never touch the grid directly. The first binding
 * is queued on the dispatcher by the constructor, and DisposeObject unbinds the grid again.
 */
using DataApp.Shared.Engine;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Rules;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell.Shared;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Extensions;
using DataApp.Shared.Engine.Constant;
using DataApp.Shared.WPFGUI.EditorCleaner.Interface;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Helper;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell.Model;
using DataApp.Shared.WPFGUI.EditorCleaner.Operation.Column;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using System;
using System.Linq;
using System.Windows.Input;
using DataApp.Shared.Engine.DataClean.Rules.Operation.Cell;
using System.Windows;
using System.Windows.Threading;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditor_OperationCellLookupFillModel : RuleEditorModel_Base<RuleOperationCell_LookupFill>
    {
        #region Fields.

        /// <summary>
        /// Grid model shown by the view through ViewGrid. Its DataSource is pointed at
        /// Rule.LookupItems by _List_AfterChange and set back to null on dispose.
        /// </summary>
        private readonly LookupItemGridModel                                                _lookupItemGridModel;
        // Commands.
        private RelayCommand                                                                _cmdEditItems;
        private RelayCommand                                                                _cmdClearItems;
        private RelayCommand ?                                                              _cmdImportItems;

        #endregion

        public RuleEditor_OperationCellLookupFillModel(ICleanerContainer documentContainer, RuleOperationCell_LookupFill ruleEdit) : base(documentContainer, ruleEdit)
        {
            // The grid model exists from the start but gets no DataSource here. The queued call
            // below sets it on the UI thread after the constructor has returned, so ViewGrid is
            // empty until then, and Application.Current must exist when this model is built.
            _lookupItemGridModel = new LookupItemGridModel();
            // Delay the initial population to prevent the view from being horribly slow.
            Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render, (Action)_List_AfterChange);
        }

        protected override void DisposeObject()
        {
            // Unbinds the grid from the rule's item collection before the base class disposes the
            // rest.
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

        #region Exposed commands.

        public ICommand? CommandEditItems
        {
            get
            {
                // The command is created on the first read of this property and then reused, so
                // every binding gets the same instance; the other two command properties work the
                // same way.
                if (_cmdEditItems == null)
                {
                    _cmdEditItems = new RelayCommand(ActionEditItems, CanEditItems);
                }
                return _cmdEditItems;
            }
        }

        public ICommand? CommandClearItems
        {
            get
            {
                if (_cmdClearItems == null)
                {
                    _cmdClearItems = new RelayCommand(ActionClearItems, CanClearItems);
                }
                return _cmdClearItems;
            }
        }

        public ICommand? CommandImportItems
        {
            get
            {
                if (_cmdImportItems == null)
                {
                    _cmdImportItems = new RelayCommand(ActionImportItems, CanImportItems);
                }
                return _cmdImportItems;
            }
        }

        #endregion

        #region Commands backing.

        private void ActionEditItems(object? objParam)
        {
            TableEditorParams                                                               importParameters;

            // The rule's items become a Table with columns named Key and Value. The table is
            // disposed when this block ends, so the editor, including any call to _SaveTable, has
            // to be finished with it by the time ShowViewInline returns.
            using (Table                                                                    gridSource = LookupItemHelper.ToTable(Rule.LookupItems, nameof(LookupItem.Key), nameof(LookupItem.Value)))
            {
                importParameters = new TableEditorParams()
                {
                    TableName = "Fill Lookup Data",
                    DataSource = gridSource,
                    Configuration = new ConfigurationCSV(),
                    GesturesPath = FilePath.Gestures_GetPath(AppEnvironment),
                    SaveFunction = _SaveTable
                };
                // The view's result is ignored; edits reach the rule only through SaveFunction.
                ViewManager.ShowViewInline<WindowTableEditorModel>(null, re => re.Parameters = importParameters);
            }
        }

        private bool _SaveTable(IReportSource tableSource)
        {
            // The edited table replaces the whole collection, and this assignment is the
            // LookupItems change that OnRuleChanged answers by rebinding the grid. The method
            // reports success every time.
            Rule.LookupItems = LookupItemHelper.FromTable(tableSource);
            return true;
        }

        private bool CanEditItems(object? objParam)
        {
            return true;
        }

        private void ActionClearItems(object? objParam)
        {
            // Without a rule there is nothing to clear, so the command does nothing.
            if (Rule == null)
            {
                return;
            }
            // A fresh empty collection is assigned instead of emptying the current one, so the
            // change goes through the LookupItems property that OnRuleChanged watches.
            Rule.LookupItems = new LookupItemCollection();
        }

        private bool CanClearItems(object? objParam)
        {
            // A null rule or a null collection gives false, and an empty collection also gives
            // false, so Clear is enabled only when at least one item exists.
            if (Rule?.LookupItems == null)
            {
                return false;
            }
            return Rule.LookupItems.Count > 0;
        }

        private void ActionImportItems(object? objParam)
        {
            // The order of these two target columns fixes the order of each mapped row: index 0
            // becomes the key and index 1 becomes the value.
            ColumnCollection                                                                resultantColumns = new ColumnCollection();
            resultantColumns.Add("Key");
            resultantColumns.Add("Value");
            ImportCSVParams                                                                 importParameters = new ImportCSVParams()
            {
                TargetColumns = resultantColumns,
                Configuration = new ConfigurationCSV(),
                ImportSource = null
            };

            // The result is nullable, and only an explicit true goes on to read the source. False
            // or null leaves the rule unchanged.
            if (ViewManager.ShowViewInline<WindowImportCSVModel>(null, re => re.Parameters = importParameters) == true)
            {
                using (var src = importParameters.CreateAdaptor().CreateSource())
                {
                    // One mapping entry is expected for each target column. With any count other
                    // than two, nothing is imported and the rule stays as it was.
                    int?[]                                                                  mappings = importParameters.MakeDestToSourceMappings();
                    if (mappings.Length == 2)
                    {
                        // The new collection is built from the current items before the imported
                        // rows are loaded into it.
                        var                                                                     newLookupItems = new LookupItemCollection(Rule.LookupItems);

                        src.OpenSchema();
                        // Rows with any null or empty mapped cell are skipped. For example,
                        // ("red", "") is dropped, while ("red", "rouge") becomes a LookupItem with
                        // key red and value rouge.
                        newLookupItems.Load(src.ReadMappedRows(mappings, row => row.All(cell => !string.IsNullOrEmpty(cell))).Select(row => new LookupItem(row[0], row[1])));
                        // The collection is assigned only after loading is complete, so the grid
                        // is rebound once, with the full result.
                        Rule.LookupItems = newLookupItems;
                    }
                }
            }
        }

        private bool CanImportItems(object? objParam)
        {
            return true;
        }

        #endregion

        /// <summary>
        /// Only a LookupItems change rebinds the grid. The base handler is still called afterwards
        /// for every property.
        /// </summary>
        protected override void OnRuleChanged(string propertyName)
        {
            switch (propertyName)
            {
                case nameof(Rule.LookupItems):
                    _List_AfterChange();
                    break;
            }
            // Notify base.
            base.OnRuleChanged(propertyName);
        }

        private void _List_AfterChange()
        {
            // Rebinds the grid to the rule's current collection and resizes its columns. It runs
            // once from the queued constructor call and again on each LookupItems change.
            _lookupItemGridModel.DataSource = Rule.LookupItems;
            _lookupItemGridModel.AutoSizeColumns(true);
        }

    }

}
