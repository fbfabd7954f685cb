using System;
using System.Windows;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText.Params;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using Microsoft.Win32;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;

namespace DataAppWpfHost
{
    /// <summary>
    /// The rule-set editor (rule lists and the panel of the chosen rule) over one rule set, and a
    /// small table the host keeps: the table editor and the export window open over it. The rule
    /// panels open the token window (column copy, merge and split names, row fill templates) and the
    /// table editor and import window (lookup rules) themselves.
    /// </summary>
    public partial class MainWindow : Window, IEditCleanerParent
    {
        private readonly EditorCleanerModel _cleanerModel;
        private readonly Table _table;

        public MainWindow(DataCleanRules rules)
        {
            InitializeComponent();
            _cleanerModel = new EditorCleanerModel(this) { DataCleaner = rules };
            ruleList.DataContext = _cleanerModel;
            rulePanel.DataContext = _cleanerModel;

            _table = new Table(new ColumnCollection());
            _table.Columns.Add("Name");
            _table.Columns.Add("City");
            var row = _table.CreateRow();
            row[_table.Columns[0]] = "  alice smith ";
            row[_table.Columns[1]] = "london";
            _table.Rows.Add(row);
            UpdateTitle();
        }

        public void CleanerChanged(EditorCleanerModel editorCleanerModel) => UpdateTitle();

        private void UpdateTitle()
            => Title = _cleanerModel.DataCleaner.Name + (_cleanerModel.DataCleaner.HasChanged() ? " *" : string.Empty) + " - DataApp host";

        private void Save_Click(object sender, RoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = "Rule sets (*.dataclean)|*.dataclean", FileName = _cleanerModel.DataCleaner.FileName };
            if (dialog.ShowDialog(this) == true)
                _cleanerModel.DataCleaner.SaveAs(dialog.FileName);
            UpdateTitle();
        }

        private void EditTable_Click(object sender, RoutedEventArgs e)
        {
            ViewManager.Current.ShowViewInline<WindowTableEditorModel>(null, model => model.Parameters = new TableEditorParams
            {
                TableName = "Sample",
                DataSource = _table,
                Configuration = new ConfigurationCSV(),
                SaveFunction = source => true
            });
        }

        private void ExportTable_Click(object sender, RoutedEventArgs e)
        {
            ViewManager.Current.ShowViewInline<WindowExportTextModel>(null, model => model.Parameters = new ExportTextParams
            {
                SourceColumns = _table.Columns,
                Configuration = new ConfigurationCSV(),
                SourceCallback = wholeDocument => _table
            });
        }
    }
}
