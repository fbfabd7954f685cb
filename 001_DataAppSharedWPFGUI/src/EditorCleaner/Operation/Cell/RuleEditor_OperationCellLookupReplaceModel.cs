/*
 * Backs the editor for a lookup-replace cell rule. It binds a grid model, with columns titled Find
 * and Replace, to the rule's LookupItems and offers commands to edit, clear or CSV-import those
 * pairs, each of which assigns a new collection to the rule. OnRuleChanged rebinds the grid when
 * LookupItems changes and re-raises EnableWholeWord when WholeCell changes, so the view's
 * whole-word control follows the whole-cell setting. The first grid binding is queued on the
 * dispatcher by the constructor, and DisposeObject unbinds the grid again.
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
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Operation.Cell
{
    public class RuleEditor_OperationCellLookupReplaceModel : RuleEditorModel_Base<RuleOperationCell_LookupReplace>
    {
        #region Fields.

        /// <summary>
        /// Grid model shown by the view through ViewGrid. It is bound to Rule.LookupItems by
        /// _List_AfterChange and unbound on dispose.
        /// </summary>
        private readonly LookupItemGridModel                                                _lookupItemGridModel;
        // Commands.
        private RelayCommand                                                                _cmdEditItems;
        private RelayCommand                                                                _cmdClearItems;
        private RelayCommand?                                                               _cmdImportItems;

        #endregion

        public RuleEditor_OperationCellLookupReplaceModel(ICleanerContainer documentContainer, RuleOperationCell_LookupReplace ruleEdit) : base(documentContainer, ruleEdit)
        {
            // The grid headers use the same Find and Replace names that the edit table and the
            // import columns use. No DataSource is set here; the queued call below sets it after
            // the constructor returns.
            _lookupItemGridModel = new LookupItemGridModel();
            _lookupItemGridModel.KeyName = "Find";
            _lookupItemGridModel.ValueName = "Replace";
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

        /// <summary>
        /// This is always the inverse of WholeCell; for example, WholeCell true gives false. It has
        /// no change notification of its own, so OnRuleChanged raises one whenever WholeCell
        /// changes.
        /// </summary>
        public bool EnableWholeWord => !Rule.WholeCell;

        public LookupItemGridModel ViewGrid
        {
            get
            {
                return _lookupItemGridModel;
            }
        }

        /// <summary>
        /// Get the options available for selection.
        /// </summary>
        public IEnumerable<ListEntry<RuleOperationCell_LookupReplace.SearchOptions>> SearchOptions => Enum<RuleOperationCell_LookupReplace.SearchOptions>.GetDisplayList();

        #region Exposed commands.

        public ICommand? CommandEditItems
        {
            get
            {
                // The command is created on the first read of this property and then reused; the
                // clear and import commands follow the same pattern.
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

            // The items become a Table with Find and Replace columns. The table is disposed when
            // this block ends, so editing and any _SaveTable call have to finish before
            // ShowViewInline returns.
            using (Table                                                                    gridSource = LookupItemHelper.ToTable(Rule.LookupItems, "Find", "Replace"))
            {
                importParameters = new TableEditorParams()
                {
                    TableName = "Fill Lookup Data",
                    DataSource = gridSource,
                    Configuration = new ConfigurationCSV(),
                    GesturesPath = FilePath.Gestures_GetPath(AppEnvironment),
                    SaveFunction = _SaveTable
                };
                // The view's result is ignored; changes reach the rule only through SaveFunction.
                ViewManager.ShowViewInline<WindowTableEditorModel>(null, re => re.Parameters = importParameters);
            }
        }

        private bool _SaveTable(IReportSource tableSource)
        {
            // The edited table replaces the whole collection, which is the LookupItems change that
            // makes OnRuleChanged rebind the grid. The method reports success every time.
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
            // An empty collection is assigned rather than clearing the current one, so the change
            // passes through the watched LookupItems property.
            Rule.LookupItems = new LookupItemCollection();
        }

        private bool CanClearItems(object? objParam)
        {
            // Enabled only when there is at least one item; a null rule, a null collection or an
            // empty collection all give false.
            if (Rule?.LookupItems == null)
            {
                return false;
            }
            return Rule.LookupItems.Count > 0;
        }

        private void ActionImportItems(object? objParam)
        {
            // Column order fixes the row layout: index 0 becomes the find text and index 1 the
            // replacement.
            ColumnCollection                                                                resultantColumns = new ColumnCollection();
            resultantColumns.Add("Find");
            resultantColumns.Add("Replace");
            ImportCSVParams                                                                 importParameters = new ImportCSVParams()
            {
                TargetColumns = resultantColumns,
                Configuration = new ConfigurationCSV(),
                ImportSource = null
            };
            // Only an explicit true from the nullable result continues; false or null leaves the
            // rule unchanged.
            if (ViewManager.ShowViewInline<WindowImportCSVModel>(null, re => re.Parameters = importParameters) == true)
            {
                using (var src = importParameters.CreateAdaptor().CreateSource())
                {
                    // One mapping entry is expected per target column. Any count other than two
                    // imports nothing.
                    int?[]                                                                  mappings = importParameters.MakeDestToSourceMappings();
                    if (mappings.Length == 2)
                    {
                        // The new collection is built from the current items before the imported
                        // rows are loaded into it.
                        var                                                                     newLookupItems = new LookupItemCollection(Rule.LookupItems);

                        src.OpenSchema();
                        // Rows with any null or empty mapped cell are dropped. For example,
                        // ("colour", "color") becomes a LookupItem, while ("colour", "") is
                        // skipped.
                        newLookupItems.Load(src.ReadMappedRows(mappings, row => row.All(cell => !string.IsNullOrEmpty(cell))).Select(row => new LookupItem(row[0], row[1])));
                        // The collection is assigned once, after loading, so the grid is rebound a
                        // single time with the full result.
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

        protected override void OnRuleChanged(string propertyName)
        {
            // WholeCell only refreshes the derived EnableWholeWord, and LookupItems rebinds the
            // grid. In every case the base handler runs afterwards.
            switch (propertyName)
            {
                case nameof(Rule.WholeCell):
                    this.RaisePropertyChanged(nameof(this.EnableWholeWord));
                    break;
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
            // from the queued constructor call and on each LookupItems change.
            _lookupItemGridModel.DataSource = Rule.LookupItems;
            _lookupItemGridModel.AutoSizeColumns(true);
        }

    }

}
