/*
 * Shows the rule-set editor over one DataCleanRules set, next to a two-column, one-row sample
 * table. New, Open, Save and Save As replace or store the model's rule set, and every command
 * refreshes the title, which marks unsaved changes with an asterisk. Clean streams the table
 * through a DataBroker built from the current rules, writes each processed row back into the table
 * and then opens the viewer. Export opens the export window and, when it is accepted, writes the
 * rows through the chosen configuration's target to a file or the clipboard. The profile editor
 * loads and saves through the registered environment service.
 */
using System;
using System.Windows;
using System.Windows.Input;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Helper;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.Engine.Exchange.Model;
using DataApp.Shared.Engine.Exchange.Stage;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Container;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.Engine.Helper;
using DataApp.Shared.WPFGUI.EditorCleanerGroup;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface;
using DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext;
using DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Helper;
using DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText.Params;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Params;
using Microsoft.Win32;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

namespace DataAppWpfHost
{
    /// <summary>
    /// The rule-set editor (rule lists and the panel of the chosen rule) over one rule set, with the
    /// library's rule-set file commands, and a small table the host keeps: the Clean button runs the
    /// rule set over it, and the table viewer, table editor and export window open over it; the
    /// data-profile editor edits the profiles stored under the user data folder. The rule panels
    /// open the token window (column copy, merge and split names, row fill templates) and the
    /// table editor and import window (lookup rules) themselves.
    /// </summary>
    public partial class MainWindow : Window, IEditCleanerParent
    {
        /// <summary>
        /// Shared by the rule list and the rule panel; New and Open replace its DataCleaner rather
        /// than the model.
        /// </summary>
        private readonly EditorCleanerModel _cleanerModel;
        /// <summary>
        /// Cleaning, viewing, editing and exporting all work on this one table.
        /// </summary>
        private readonly Table _table;

        public MainWindow(DataCleanRules rules)
        {
            InitializeComponent();
            // The window is the model's IEditCleanerParent; CleanerChanged is the member it
            // implements, and it refreshes the title.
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

        /// <summary>
        /// A changed set named "Rules" gives the title "Rules * - DataApp host".
        /// </summary>
        private void UpdateTitle()
            => Title = _cleanerModel.DataCleaner.Name + (_cleanerModel.DataCleaner.HasChanged() ? " *" : string.Empty) + " - DataApp host";

        /// <summary>
        /// When nothing has changed this returns true without asking; otherwise only Yes discards.
        /// </summary>
        private bool ConfirmDiscard()
            => !_cleanerModel.DataCleaner.HasChanged()
               || MessageBox.Show(this, "The rule set has changed. Discard the changes?", Title, MessageBoxButton.YesNo) == MessageBoxResult.Yes;

        private void New_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            if (ConfirmDiscard())
                _cleanerModel.DataCleaner = DataCleanRules.CreateNew(true).InitialiseNew();
            UpdateTitle();
        }

        private void Open_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var dialog = new OpenFileDialog { Filter = "Rule sets (*.dataclean)|*.dataclean" };
            // ConfirmDiscard runs first, so a refusal skips the file dialog and keeps the current
            // set.
            if (ConfirmDiscard() && dialog.ShowDialog(this) == true)
                _cleanerModel.DataCleaner = DataCleanRules.FromFile(dialog.FileName);
            UpdateTitle();
        }

        private void Save_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            // A set that was never saved has no file name, so Save falls back to the Save As
            // dialog.
            if (string.IsNullOrEmpty(_cleanerModel.DataCleaner.FileName))
                SaveAs_Executed(sender, e);
            else
                _cleanerModel.DataCleaner.Save();
            UpdateTitle();
        }

        private void SaveAs_Executed(object sender, ExecutedRoutedEventArgs e)
        {
            var dialog = new SaveFileDialog { Filter = "Rule sets (*.dataclean)|*.dataclean", FileName = _cleanerModel.DataCleaner.FileName };
            if (dialog.ShowDialog(this) == true)
                _cleanerModel.DataCleaner.SaveAs(dialog.FileName);
            UpdateTitle();
        }

        /// <summary>
        /// Runs the rule set over the table in the order the clean source expects, then shows the result.
        /// </summary>
        private void Clean_Click(object sender, RoutedEventArgs e)
        {
            // The executor is created from the rules as they stand now, so unsaved edits take
            // part.
            var broker = new DataBroker(_cleanerModel.DataCleaner.CreateExecutor());
            bool successful = false;
            using (View view = _table.CreateSimpleView())
            using (ICleanSource source = view.CreateSource())
            {
                try
                {
                    StageColumnCollection schema = source.OpenSchema();
                    broker.Initialise(schema);
                    var columns = broker.Stage.Output.Columns;
                    source.ApplyColumnChanges_Add(columns);
                    // One SourceData instance is reused for every fetched row.
                    var rowData = new SourceData();
                    while (source.FetchRow(schema, rowData))
                    {
                        broker.ProcessRow(rowData);
                        // Each row is written back right after it is processed, while the broker's
                        // stage still holds that row's result.
                        source.ApplyRowChanges(columns, broker.Stage);
                    }
                    source.ApplyColumnChanges_Remove(columns);
                    source.ApplyColumnChanges_Align(columns);
                    // Set only after every step has finished; an exception reaches Finalise as
                    // false and then propagates out of the handler.
                    successful = true;
                }
                finally
                {
                    broker.Finalise(successful);
                }
            }
            // The viewer opens over the same table, which now holds the cleaned values.
            ViewTable_Click(sender, e);
        }

        private void ViewTable_Click(object sender, RoutedEventArgs e)
        {
            ViewManager.Current.ShowViewInline<WindowTableViewerModel>(null, model => model.Parameters = new TableViewerParams
            {
                TableName = "Sample",
                DataSource = _table,
                Configuration = new ConfigurationCSV()
            });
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
            var exportParams = new ExportTextParams
            {
                SourceColumns = _table.Columns,
                Configuration = new ConfigurationCSV(),
                SourceCallback = wholeDocument => _table
            };
            // The rows are written only when the export window returns true.
            if (ViewManager.Current.ShowViewInline<WindowExportTextModel>(null, model => model.Parameters = exportParams) == true)
                Export(exportParams);
        }

        /// <summary>
        /// Writes the chosen scope to the chosen file or the clipboard with the returned
        /// configuration, in the steps the export preview takes.
        /// </summary>
        private void Export(ExportTextParams exportParams)
        {
            // True is passed for document scope; any other scope passes false.
            IReportSource source = exportParams.GetSource(exportParams.DocumentScope == WindowExportTextModel.ExportScope.Document);
            var buffer = new BufferContainer();
            // A file target writes to the chosen path; otherwise the text is collected in the
            // buffer and copied to the clipboard afterwards.
            IContainer container = exportParams.ExportTarget == WindowExportTextModel.ExportTarget.File
                ? new FileContainer(exportParams.TargetPath)
                : buffer;
            using (ITarget target = exportParams.Configuration.CreateAdaptor(null, container).CreateTarget())
            {
                try
                {
                    // A target that supports preview is first taken through its preview steps with
                    // every row, before the real write.
                    if (target is ITargetPreview preview)
                    {
                        preview.PreviewStart(source.Columns);
                        for (int i = 0; i < source.Rows.Count; i++)
                            preview.PreviewRow(source.Columns, source.Rows[i]);
                        preview.PreviewEnd(source.Columns);
                    }
                    target.Open(source.Columns);
                    for (int i = 0; i < source.Rows.Count; i++)
                        target.WriteRow(source.Columns, source.Rows[i]);
                    target.Close(true);
                }
                catch (Exception exc)
                {
                    target.Close(false);
                    MessageBox.Show(this, exc.Message, "Export");
                    return;
                }
            }
            // A reference comparison picks out the clipboard case; null buffer text is copied as
            // an empty string.
            if (container == buffer)
                Clipboard.SetText(buffer.BufferText ?? string.Empty);
        }

        private void EditProfiles_Click(object sender, RoutedEventArgs e)
        {
            var environment = ApplicationInstance.Current.Services.Locate<IAppEnvironmentService>();
            // Profiles are loaded through the environment service, and the editor's save callback
            // hands them back to the same service.
            var profiles = environment.LoadProfiles();
            ViewManager.Current.ShowViewInline<WindowEditDataProfileModel>(null,
                model => model.Parameters = new DataProfileEditParams(profiles, saved => environment.SaveProfiles(saved)));
        }
    }
}
