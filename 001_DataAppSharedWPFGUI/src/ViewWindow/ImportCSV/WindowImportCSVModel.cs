/*
 * View model for a three-page import wizard that brings delimited text from the clipboard or a
 * file into a table. The pages are choosing the source, setting the parse options and mapping
 * source columns to targets. Changes to the source, file path, parse settings or preview size
 * start background loads through Messenger.Start: a raw text preview and a parsed preview table.
 * Each load is tracked by an ITracker field, and its completion is sent to the UI dispatcher,
 * where a result from a replaced load is ignored. The parsed table feeds the grid and rebuilds the
 * column mappings. Choosing "Import" saves the view settings and writes the source, options, parse
 * configuration and mappings back into the caller's parameters object.
 */
using DataApp.Shared.Engine.ActionsEdit;
using DataApp.Shared.Engine.ExchangeEdit.Adapter;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Macro;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Effects;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Model;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV.Params;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Encrypt.Hash.SimHash;
using WelmeLio.Core.Encrypt.Hash.SimHash.Interfaces;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel.Events;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.WPFGUI.Messages;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Interface;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportCSV
{
    /// <summary>
    /// Works as a wizard, so all state lives in fields shared by the page, load and command members
    /// below, and each loaded result is only applied on the UI thread.
    /// </summary>
    public class WindowImportCSVModel : BaseWindowViewModel
    {
        /// <summary>
        /// PageIndex casts this enum to int, so the declared order gives the page indices
        /// SelectSource=0, Parsing=1, Mapping=2, and the Next and Previous commands step through
        /// them in that order.
        /// </summary>
        public enum ImportPage
        {
            SelectSource,
            Parsing,
            Mapping
        }

        /// <summary>
        /// Persisted under the "Source" view setting, and may be fixed by the caller through
        /// ImportCSVParams.ImportSource.
        /// </summary>
        public enum ImportSource
        {
            Clipboard,
            File
        }

        #region Fields

        /// <summary>
        /// Supplied by the caller through Parameters and written back by UpdateReturnParams when
        /// the user imports.
        /// </summary>
        private ImportCSVParams _importParams;
        /// <summary>
        /// Its PropertyChanged event drives reloads, so any parse option edited in the editor
        /// refreshes the preview for the current page.
        /// </summary>
        private readonly ConfigEditorCSVModel _configEditorModel = new ConfigEditorCSVModel();
        /// <summary>
        /// Holds one mapping per column of the preview table, and is rebuilt each time PreviewTable
        /// is assigned.
        /// </summary>
        private readonly ColumnMappingCollection _columnMappings;
        /// <summary>
        /// Set only from Parameters, falling back to false, and chooses between join and append
        /// handling when mappings are checked.
        /// </summary>
        private bool _joinSource;
        private ImportPage _importPage;
        private string _strImportDescription;
        private string _strImportMessage;
        private ImportSource _importSource;
        private string _strFilePath;
        /// <summary>
        /// Non-null until the first table load returns a result, and passed to every adapter built
        /// in the meantime. After that the detected delimiters live in the config editor and this
        /// is cleared.
        /// </summary>
        private ExchangeOptionsCSV _autoDetectOptions;
        /// <summary>
        /// Row count passed to both the text and table loads, so it bounds how much of the source
        /// is read for previewing.
        /// </summary>
        private int _previewLines = 50;
        private bool _continuousBlock;
        private bool _matchCase;
        private bool _ignoreSymbols;
        private bool _overWrite;


        private string _previewText;
        private readonly ImportGridModel _viewGridModel = new ImportGridModel();
        /// <summary>
        /// Choices offered to each mapping, where the position in this list is not the target
        /// index. The entries are "&lt;Unmapped&gt;" with index null and "&lt;New&gt;" with index
        /// -1, followed by the caller's target columns with their ordinals.
        /// </summary>
        private readonly ObservableCollection<ColumnTarget> _columnsTarget = new ObservableCollection<ColumnTarget>();
        private ColumnJoinEffect _joinEffect;

        /// <summary>
        /// Parsed preview of the source. When it is null, StartLoadData(false) knows that a table
        /// load is still needed.
        /// </summary>
        private Table _bufferTable;

        // Command Objects
        private RelayCommand _relayCmdBrowseFile;
        private RelayCommand _relayCmdMapAuto;
        private RelayCommand _relayCmdMapAllNew;
        private RelayCommand _relayCmdMapClear;
        private RelayCommand _relayCmdPrevious;
        private RelayCommand _relayCmdNext;

        /// <summary>
        /// Each tracker is non-null only while its load is running. Completions compare themselves
        /// to these fields by reference, so a load that has been replaced cannot overwrite newer
        /// state.
        /// </summary>
        private ITracker _trackerLoadText;
        private ITracker _trackerLoadData;

        #endregion

        #region Constructor/Destructor

        /// <summary>
        /// Settings are loaded first so that the stored source, path and flags act as defaults that
        /// a later Parameters assignment can override.
        /// </summary>
        public WindowImportCSVModel()
        {
            SettingsLoad();

            _columnMappings = new ColumnMappingCollection();
            _columnMappings.CollectionChanged += _columnMappings_CollectionChanged;
            _columnMappings.ModelPropertyChanged += _columnMappings_ModelPropertyChanged;
            _configEditorModel.PropertyChanged += _configEditorModel_PropertyChanged;

            // One join effect is shared by the header and cell effect lists, so the grid can mark
            // columns from the current mappings. Refreshes are triggered by the mapping event
            // handlers.
            _joinEffect = new ColumnJoinEffect(_columnMappings);
            _viewGridModel.ColumnHeaderEffects.Add(_joinEffect);
            _viewGridModel.CellEffects.Add(_joinEffect);

            // Every new window starts with delimiter auto-detection switched on for its first
            // table load.
            _autoDetectOptions = ExchangeOptionsCSV.Default();
        }

        /// <summary>
        /// Removes the effects and unhooks the three handlers added in the constructor. Setting
        /// Parameters to null then clears the mappings and resets the target list to its two fixed
        /// entries, but only if parameters had been set.
        /// </summary>
        protected override void DisposeObject()
        {
            _viewGridModel.ColumnHeaderEffects.Remove<ColumnJoinEffect>();
            _viewGridModel.CellEffects.Remove<ColumnJoinEffect>();
            _joinEffect = null;

            _configEditorModel.PropertyChanged -= _configEditorModel_PropertyChanged;
            _columnMappings.CollectionChanged -= _columnMappings_CollectionChanged;
            _columnMappings.ModelPropertyChanged -= _columnMappings_ModelPropertyChanged;
            Parameters = null;

            base.DisposeObject();
        }

        #endregion

        #region Window Properties

        public ImportCSVParams Parameters
        {
            get { return _importParams; }
            set
            {
                // Works only when the parameters object really changes, so assigning the same
                // instance again does not reset mappings or start another load.
                if (!Equals(_importParams, value))
                {
                    _columnMappings.Clear();

                    _importParams = value;
                    _columnsTarget.Clear();
                    // The two fixed entries are always added first, so the null and -1 target
                    // indices can be chosen even when the caller gives no target columns.
                    _columnsTarget.Add(new ColumnTarget("<Unmapped>", null));
                    _columnsTarget.Add(new ColumnTarget("<New>", -1));
                    if (_importParams != null)
                    {
                        if (_importParams.ImportSource.HasValue)
                            _importSource = _importParams.ImportSource.Value;

                        if (_importParams.TargetColumns != null)
                        {
                            foreach (var targetColumn in _importParams.TargetColumns)
                            {
                                _columnsTarget.Add(new ColumnTarget(targetColumn.Name, targetColumn.Ordinal));
                            }
                        }

                        // Forces a fresh text preview for the new source, cancelling any running
                        // loads and clearing the current preview table.
                        Source_CheckFetch(true);
                    }

                    // With null parameters, the join flag resets to false while the three mapping
                    // flags keep the values already held, such as those loaded from settings.
                    _joinSource = _importParams?.JoinSource ?? false;
                    _matchCase = _importParams?.MatchCase ?? _matchCase;
                    _ignoreSymbols = _importParams?.IgnoreSymbols ?? _ignoreSymbols;
                    _overWrite = _importParams?.OverWrite ?? _overWrite;

                    RaisePropertyChanged("ImportMode");
                    RaisePropertyChanged("ColumnMappings");

                    UpdateMessage();
                }
            }
        }

        public int PageIndex
        {
            get { return (int)_importPage; }
        }

        /// <summary>
        /// Moving to a page starts that page's work. SelectSource fetches text only when no preview
        /// text exists, Parsing loads a table only when none exists, and Mapping queues a grid
        /// refresh at Render priority so that it runs after this setter returns.
        /// </summary>
        public ImportPage CurrentPage
        {
            get { return _importPage; }
            set
            {
                if (SetAndNotify(ref _importPage, value, nameof(CurrentPage)))
                {
                    RaisePropertyChanged("ImportTitle");
                    RaisePropertyChanged("PageIndex");

                    UpdateMessage();

                    switch (_importPage)
                    {
                        default:
                            return;
                        case ImportPage.SelectSource:
                            Source_CheckFetch(false);
                            return;
                        case ImportPage.Parsing:
                            StartLoadData(false);
                            return;
                        case ImportPage.Mapping:
                            Application.Current.Dispatcher.BeginInvoke(
                                DispatcherPriority.Render,
                                new Action(Grid_Refresh));
                            break;
                    }
                }
            }
        }

        /// <summary>
        /// Built from the current page's enum name passed through AddSpace, and raised again each
        /// time CurrentPage changes.
        /// </summary>
        public string ImportTitle
        {
            get
            {
                StringBuilder title = new StringBuilder();
                title.Append(_importPage.ToString().AddSpace());
                return title.ToString();
            }
        }

        public string ImportDescription
        {
            get { return _strImportDescription; }
            set { SetAndNotify(ref _strImportDescription, value, nameof(ImportDescription)); }
        }

        /// <summary>
        /// ShowImportMessage is derived from this value, so it is notified along with it whenever
        /// the text changes.
        /// </summary>
        public string ImportMessage
        {
            get { return _strImportMessage; }
            set
            {
                if (SetAndNotify(ref _strImportMessage, value, nameof(ImportMessage)))
                    RaisePropertyChanged("ShowImportMessage");
            }
        }

        public bool ShowImportMessage
        {
            get { return string.IsNullOrEmpty(_strImportMessage) == false; }
        }

        /// <summary>
        /// Changing the preview size reloads whatever the current page shows. For example, going
        /// from 50 to 100 on the Parsing page restarts the table load with RowCount 100, while on
        /// the Mapping page the value is stored and nothing reloads.
        /// </summary>
        public int PreviewLines
        {
            get { return _previewLines; }
            set
            {
                if (SetAndNotify(ref _previewLines, value, nameof(PreviewLines)))
                {
                    switch (_importPage)
                    {
                        default:
                            return;
                        case ImportPage.SelectSource:
                            // Starts a new text load without cancelling the old one. The newer
                            // tracker replaces the old one, so the old completion is dropped by
                            // the reference check.
                            StartLoadBufferFile();
                            return;
                        case ImportPage.Parsing:
                            StartLoadData(true);
                            return;
                    }
                }
            }
        }

        #endregion

        #region Source Properties

        /// <summary>
        /// Switching between clipboard and file always discards both previews and fetches text from
        /// the newly chosen source.
        /// </summary>
        public ImportSource ImportMode
        {
            get { return _importSource; }
            set
            {
                if (SetAndNotify(ref _importSource, value, nameof(ImportMode)))
                {
                    RaisePropertyChanged("FilePathEnabled");
                    Source_CheckFetch(true);
                }
            }
        }

        /// <summary>
        /// Locked whenever the caller fixes the source in the parameters, which also holds while no
        /// parameters have been set.
        /// </summary>
        public bool CanEditImportMode
        {
            get { return _importParams?.ImportSource == null; }
        }

        /// <summary>
        /// Each change of the path forces a new text fetch. If the file does not exist,
        /// CreateAdaptor yields no adapter and no load starts, but the previews have already been
        /// cleared.
        /// </summary>
        public string FilePath
        {
            get { return _strFilePath; }
            set
            {
                if (SetAndNotify(ref _strFilePath, value, nameof(FilePath)))
                {
                    Source_CheckFetch(true);
                }
            }
        }

        public bool FilePathEnabled
        {
            get { return (_importSource == ImportSource.File); }
        }

        #endregion

        #region Parse Properties

        public ConfigEditorCSVModel ConfigEditor
        {
            get { return _configEditorModel; }
        }

        /// <summary>
        /// Passed on to the mapping collection, so the collection's own handling follows the option
        /// chosen on the parse page.
        /// </summary>
        public bool ContinuousBlock
        {
            get { return _continuousBlock; }
            set
            {
                if (SetAndNotify(ref _continuousBlock, value, nameof(ContinuousBlock)))
                {
                    _columnMappings.ContinuousBlock = _continuousBlock;
                }
            }
        }

        #endregion

        #region Mapping Properties

        public bool MatchCase
        {
            get { return _matchCase; }
            set { SetAndNotify(ref _matchCase, value, nameof(MatchCase)); }
        }

        public bool IgnoreSymbols
        {
            get { return _ignoreSymbols; }
            set { SetAndNotify(ref _ignoreSymbols, value, nameof(IgnoreSymbols)); }
        }

        public bool OverWrite
        {
            get { return _overWrite; }
            set { SetAndNotify(ref _overWrite, value, nameof(OverWrite)); }
        }

        public ColumnMappingCollection ColumnMappings
        {
            get { return _columnMappings; }
        }

        /// <summary>
        /// JoinSource and AppendSource are always opposites, and neither can change after
        /// Parameters is assigned.
        /// </summary>
        public bool JoinSource
        {
            get { return _joinSource; }
        }

        public bool AppendSource
        {
            get { return !_joinSource; }
        }

        public ObservableCollection<ColumnTarget> ColumnsTarget
        {
            get { return _columnsTarget; }
        }

        /// <summary>
        /// Decides the default target of new mappings in PreviewTable and whether automatic mapping
        /// detection is available.
        /// </summary>
        public bool HaveTargetColumns
        {
            get { return _importParams?.TargetColumns != null; }
        }

        #endregion

        #region Task Properties

        /// <summary>
        /// Notifying on assignment lets bindings show progress and lets the UI see the load end
        /// when the completion sets this back to null.
        /// </summary>
        public ITracker TaskLoadText
        {
            get { return _trackerLoadText; }
            set { SetAndNotify(ref _trackerLoadText, value, nameof(TaskLoadText)); }
        }

        public ITracker TaskLoadData
        {
            get { return _trackerLoadData; }
            set { SetAndNotify(ref _trackerLoadData, value, nameof(TaskLoadData)); }
        }

        #endregion

        #region Column Mapping Properties

        public string PreviewText
        {
            get { return _previewText; }
            set { SetAndNotify(ref _previewText, value, nameof(PreviewText)); }
        }

        public ImportGridModel GridView
        {
            get { return _viewGridModel; }
        }

        /// <summary>
        /// Assigning a table rebinds the grid and replaces every mapping, so any mappings made by
        /// hand are lost whenever the preview reloads.
        /// </summary>
        public Table PreviewTable
        {
            get { return _bufferTable; }
            set
            {
                if (SetAndNotify(ref _bufferTable, value, nameof(PreviewTable)))
                {
                    // With target columns, new mappings start unmapped (null). Without them, each
                    // source column defaults to "<New>" (-1), so a table with columns A and B
                    // gives two mappings that both have TargetIndex -1.
                    int? defaultTarget = HaveTargetColumns ? null as int? : -1;

                    _viewGridModel.DataSource = _bufferTable;
                    _viewGridModel.AutoSizeColumns(true);

                    _columnMappings.Load(_bufferTable?.Columns?.Select(
                        col => new ColumnMapping(col.Name, col.Ordinal) { TargetIndex = defaultTarget }));

                    RaisePropertyChanged("ColumnMappings");
                }
            }
        }

        #endregion

        #region Window Commands (Submit)

        /// <summary>
        /// Only the "Import" parameter saves settings and writes the results back, returning true.
        /// Every other parameter returns false without touching the parameters object.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "Import")
            {
                SettingsSave();
                UpdateReturnParams();
                return true;
            }

            return false;
        }

        /// <summary>
        /// Import is allowed only on the Mapping page, when the collection reports mappings for the
        /// current join mode, and while neither load is running. All other parameters are always
        /// allowed.
        /// </summary>
        public bool CanCompleteOperation(string parameter)
        {
            if (parameter == "Import")
            {
                return (_importPage == ImportPage.Mapping &&
                        _columnMappings.HaveMappings(_joinSource) &&
                        !Background_IsActive());
            }

            return true;
        }

        #endregion

        #region Owned Commands



        /// <summary>
        /// Each command is created on first access and kept in its field, so bindings share one
        /// instance per command.
        /// </summary>
        public RelayCommand CommandBrowseFile
        {
            get { return _relayCmdBrowseFile ?? (_relayCmdBrowseFile = new RelayCommand(ActionBrowseFile, ActionCanBrowseFile)); }
        }

        public RelayCommand CommandDetectMappings
        {
            get { return _relayCmdMapAuto ?? (_relayCmdMapAuto = new RelayCommand(ActionDetectMappings, ActionCanDetectMappings)); }
        }

        public RelayCommand CommandClearMappings
        {
            get { return _relayCmdMapClear ?? (_relayCmdMapClear = new RelayCommand(ActionClearMappings, ActionCanClearMappings)); }
        }

        public RelayCommand CommandAllNewMappings
        {
            get { return _relayCmdMapAllNew ?? (_relayCmdMapAllNew = new RelayCommand(ActionAllNewMappings, ActionCanAllNewMappings)); }
        }

        public RelayCommand CommandPrevious
        {
            get { return _relayCmdPrevious ?? (_relayCmdPrevious = new RelayCommand(ActionPrevious, ActionCanPrevious)); }
        }

        public RelayCommand CommandNext
        {
            get { return _relayCmdNext ?? (_relayCmdNext = new RelayCommand(ActionNext, ActionCanNext)); }
        }

        private void ActionBrowseFile(object objParams)
        {
            if (_importSource == ImportSource.File)
            {
                MsgShowOpenFile msgPacket = new MsgShowOpenFile
                {
                    Title = "Open Source File",
                    Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt, *.log)|" +
                             "*.csv;*.psv;*.tsv;*.tab;*.txt;*.log|" +
                             "All Files (*.*)|*.*",
                    FileName = FilePath
                };

                // The path is taken only when a receiver handled the message and the dialog
                // reported Proceed. Setting FilePath then triggers a new text fetch.
                if (ApplicationInstance.Current.Mediator.SendOne(this, msgPacket) && msgPacket.Proceed)
                {
                    FilePath = msgPacket.FileName;
                }
            }
        }

        private bool ActionCanBrowseFile(object objParam)
        {
            if (_importSource == ImportSource.File)
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// Gives each source column the target whose name matches best. A column with no match of
        /// enough likeness is reset to unmapped, because a null result sets TargetIndex to null.
        /// </summary>
        private void ActionDetectMappings(object objParams)
        {
            IAnalyser analyser = new SimHashAnalyser();
            foreach (ColumnMapping mapping in _columnMappings)
            {
                ColumnTarget closest = FindClosestName(analyser, mapping.SourceName);
                mapping.TargetIndex = closest?.Index;
            }
        }

        private bool ActionCanDetectMappings(object objParam)
        {
            return (HaveTargetColumns && _columnMappings.Count > 0);
        }

        /// <summary>
        /// Marks every source column as a new column (-1), replacing any existing targets.
        /// </summary>
        private void ActionAllNewMappings(object objParams)
        {
            foreach (ColumnMapping mapping in _columnMappings)
            {
                mapping.TargetIndex = -1;
            }
        }

        private bool ActionCanAllNewMappings(object objParam)
        {
            return (_columnMappings.Count > 0);
        }

        /// <summary>
        /// Resets both the join flag and the target, so after this no column takes part in a join
        /// or a mapping.
        /// </summary>
        private void ActionClearMappings(object objParams)
        {
            foreach (ColumnMapping mapping in _columnMappings)
            {
                mapping.JoinColumn = false;
                mapping.TargetIndex = null;
            }
        }

        private bool ActionCanClearMappings(object objParam)
        {
            return _columnMappings.HaveMappings(_joinSource);
        }

        private void ActionPrevious(object objParams)
        {
            switch (_importPage)
            {
                case ImportPage.Parsing:
                    CurrentPage = ImportPage.SelectSource;
                    break;
                case ImportPage.Mapping:
                    CurrentPage = ImportPage.Parsing;
                    break;
            }
        }

        private bool ActionCanPrevious(object objParam)
        {
            switch (_importPage)
            {
                case ImportPage.Parsing:
                case ImportPage.Mapping:
                    return true;
                default:
                    return false;
            }
        }

        private void ActionNext(object objParam)
        {
            switch (_importPage)
            {
                case ImportPage.SelectSource:
                    CurrentPage = ImportPage.Parsing;
                    break;
                case ImportPage.Parsing:
                    CurrentPage = ImportPage.Mapping;
                    break;
            }
        }

        /// <summary>
        /// On SelectSource, Next needs a valid source. Mapping is the last page. In the remaining
        /// Parsing case this CanExecute check also clears ImportMessage, and it does so each time
        /// WPF queries it again.
        /// </summary>
        private bool ActionCanNext(object objParam)
        {
            switch (_importPage)
            {
                case ImportPage.SelectSource:
                    return Source_IsValid();
                case ImportPage.Mapping:
                    return false;
                default:
                    ImportMessage = string.Empty;
                    return true;
            }
        }

        #endregion

        #region Event Handlers

        /// <summary>
        /// Both mapping handlers redraw the grid because the join effect reads the mappings, and
        /// both query the commands again because Import and Clear depend on them.
        /// </summary>
        private void _columnMappings_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
        {
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Render, new Action(Grid_Refresh));
            CommandManager.InvalidateRequerySuggested();
        }

        private void _columnMappings_ModelPropertyChanged(object sender, ModelPropertyChangedEventArgs<ColumnMapping> args)
        {
            Application.Current.Dispatcher.BeginInvoke(
                DispatcherPriority.Render, new Action(Grid_Refresh));
            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Parse option changes made on the first page restart the text fetch and clear the table.
        /// On the later pages only the table reloads, and the text preview is kept.
        /// </summary>
        private void _configEditorModel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            switch (_importPage)
            {
                case ImportPage.SelectSource:
                    Source_CheckFetch(true);
                    break;
                case ImportPage.Parsing:
                case ImportPage.Mapping:
                    StartLoadData(true);
                    break;
            }
        }

        #endregion

        #region Helpers

        /// <summary>
        /// A clipboard source needs text to be present, and a file source needs an existing file,
        /// with File.Exists returning false for a null or empty path.
        /// </summary>
        private bool Source_IsValid()
        {
            switch (_importSource)
            {
                case ImportSource.Clipboard:
                    return Macro.ClipboardManager.HaveClipboardText();
                case ImportSource.File:
                    return File.Exists(_strFilePath);
            }

            return true;
        }

        /// <summary>
        /// Tracker fields count as active until their completion handler sets them to null, which
        /// also covers a load whose result has not yet been applied.
        /// </summary>
        private bool Background_IsActive()
        {
            return (_trackerLoadText != null ||
                    _trackerLoadData != null);
        }

        /// <summary>
        /// Both running loads are cancelled no matter what the flags say. The flags only choose
        /// which previews are cleared, and clearing the table also empties the mappings through
        /// PreviewTable.
        /// </summary>
        private void Background_Cancel(bool killText, bool killTable)
        {
            if (_trackerLoadText != null)
                _trackerLoadText.Cancel();

            if (_trackerLoadData != null)
                _trackerLoadData.Cancel();

            if (killText)
                PreviewText = string.Empty;

            if (killTable)
                PreviewTable = null;
        }

        private void UpdateMessage()
        {
            switch (_importPage)
            {
                case ImportPage.SelectSource:
                    ImportDescription = "Select the source from which to import";
                    break;
                case ImportPage.Parsing:
                    ImportDescription = "Configure how the source should be parsed";
                    break;
                case ImportPage.Mapping:
                    ImportDescription = "Map the source columns to the required columns";
                    break;
                default:
                    return;
            }
        }

        /// <summary>
        /// Guarded by null checks because it runs later through the dispatcher, after the call that
        /// queued it has returned.
        /// </summary>
        private void Grid_Refresh()
        {
            _viewGridModel?.AutoSizeColumns(true);
            _viewGridModel?.InvalidateAll();
        }

        #endregion

        #region Source Loading

        /// <summary>
        /// Without alwaysLoad, text is fetched only when no preview text exists. The
        /// non-short-circuit `|` evaluates both sides, which has no effect here because neither
        /// side has side effects.
        /// </summary>
        private void Source_CheckFetch(bool alwaysLoad)
        {
            if (string.IsNullOrEmpty(_previewText) | alwaysLoad)
            {
                Background_Cancel(true, true);
                StartLoadBufferFile();
            }
        }

        #endregion

        #region Text Loading

        private void StartLoadBufferFile()
        {
            // If there is no adapter, such as when the file is missing, nothing starts and
            // TaskLoadText keeps its previous value.
            IAdapter source = CreateAdaptor();
            if (source == null)
                return;

            LoadBufferFileParams loadParams = new LoadBufferFileParams();
            loadParams.Source = source;
            loadParams.RowCount = _previewLines;
            // Assigning the new tracker makes any earlier text load stale in the eyes of
            // SyncLoadBufferFileComplete.
            TaskLoadText = Messenger.Start<LoadBufferFileAction, LoadBufferFileParams, LoadBufferFileResult>(
                loadParams, AsyncLoadBufferFileComplete);
        }

        private void AsyncLoadBufferFileComplete(ITracker<LoadBufferFileResult> tracker)
        {
            // The completion callback hands the tracker to the UI dispatcher before any bound
            // property is touched.
            Application.Current.Dispatcher.BeginInvoke(
                new Action<ITracker<LoadBufferFileResult>>(SyncLoadBufferFileComplete), tracker);
        }

        private void SyncLoadBufferFileComplete(ITracker<LoadBufferFileResult> tracker)
        {
            // A load replaced by a newer one must not touch the newer load's state.
            if (!ReferenceEquals(tracker, _trackerLoadText))
                return;

            LoadBufferFileResult sourceResult = null;
            // Cleared before the result is read, so a failed load still ends the active state and
            // unblocks Import.
            TaskLoadText = null;
            try
            {
                sourceResult = tracker.Result;
                PreviewText = sourceResult.FileText;
            }
            catch (Exception failure)
            {
                // On failure the error is logged and PreviewText keeps whatever it held before.
                AppLog.Output.WriteError("Import preview.", failure);
                failure = failure.GetInnerException();
            }

            CommandManager.InvalidateRequerySuggested();
        }

        #endregion

        #region Buffer Loading

        private void StartLoadData(bool alwaysLoad)
        {
            // The `|` works as in Source_CheckFetch. A load starts when no table exists yet or
            // when a reload is forced.
            if (_bufferTable == null | alwaysLoad)
            {
                IAdapter source = CreateAdaptor();
                if (source == null)
                    return;

                LoadBufferTableParams loadParams = new LoadBufferTableParams();
                loadParams.Source = source;
                loadParams.RowCount = _previewLines;

                // Cancels the text load as well as any table load, but clears only the table and
                // keeps the preview text.
                Background_Cancel(false, true);
                TaskLoadData = Messenger.Start<LoadBufferTableAction, LoadBufferTableParams, LoadBufferTableResult>(
                    loadParams, AsyncLoadDataComplete);
            }
        }

        private void AsyncLoadDataComplete(ITracker<LoadBufferTableResult> tracker)
        {
            LoadBufferTableResult sourceResult = null;
            try
            {
                // The result is read on the callback's thread. Any exception is swallowed and
                // leaves the result null, which later clears the preview table.
                sourceResult = tracker.Result;
            }
            catch (Exception) { }

            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                // A load replaced by a newer one must not touch the newer load's state.
                if (ReferenceEquals(tracker, _trackerLoadData))
                    SyncLoadDataComplete(sourceResult);
            }));
        }

        private void SyncLoadDataComplete(LoadBufferTableResult sourceResult)
        {
            // Cleared first, so both the success and failure paths end the active state.
            TaskLoadData = null;
            if (sourceResult != null)
            {
                if (_autoDetectOptions != null)
                {
                    if (sourceResult.Configuration is ConfigurationCSV csvSource)
                    {
                        // Each of these assignments raises PropertyChanged on the editor, which
                        // calls StartLoadData(true) through _configEditorModel_PropertyChanged, so
                        // applying detected delimiters starts another table load that uses them as
                        // explicit settings.
                        _configEditorModel.FieldOpen = DelimeterSet.EncodeChar(csvSource.Delimeters.FieldOpen);
                        _configEditorModel.FieldClose = DelimeterSet.EncodeChar(csvSource.Delimeters.FieldClose);
                        _configEditorModel.FieldSeparate = DelimeterSet.EncodeChar(csvSource.Delimeters.FieldSeparate);
                        _configEditorModel.EscapeCharacter = DelimeterSet.EncodeChar(csvSource.Delimeters.EscapeCharacter);
                    }

                    // Cleared after the delimiter copy, so the completion of the reload that the
                    // copy started skips this block. It is cleared even when the configuration is
                    // not CSV, while a failed load leaves it set for the next attempt.
                    _autoDetectOptions = null;
                }

                // Applying the table rebuilds the mappings. If the delimiter copy started a
                // reload, its result replaces this table when it arrives.
                PreviewTable = sourceResult.Result;
            }
            else
            {
                PreviewTable = null;
            }

            CommandManager.InvalidateRequerySuggested();
        }

        /// <summary>
        /// Builds an adapter from the current editor configuration plus any pending auto-detect
        /// options. Clipboard mode always builds one from the clipboard text, and file mode returns
        /// null when the path does not exist.
        /// </summary>
        private IAdapter CreateAdaptor()
        {
            IAdapter source = null;
            if (ImportMode == ImportSource.Clipboard)
            {
                source = AdapterMacros.CreateCSVBufferAdaptor(
                    ClipboardHelper.GetClipboardText(),
                    _configEditorModel.ToConfiguration(),
                    _autoDetectOptions);
            }
            else if (File.Exists(FilePath))
            {
                source = AdapterMacros.CreateCSVFileAdaptor(
                    FilePath,
                    _configEditorModel.ToConfiguration(),
                    _autoDetectOptions);
            }
            return source;
        }



        #endregion

        #region Completion

        /// <summary>
        /// Dereferences _importParams, so Parameters must have been set before Import. JoinSource
        /// is not written back because the window never changes it.
        /// </summary>
        private void UpdateReturnParams()
        {
            _importParams.ImportSource = ImportMode;
            _importParams.FilePath = FilePath;

            _importParams.MatchCase = _matchCase;
            _importParams.IgnoreSymbols = _ignoreSymbols;
            _importParams.OverWrite = _overWrite;

            // The caller's mappings are cleared and then filled from the current collection
            // through AddCopy, so entries from an earlier import do not remain.
            _configEditorModel.CopyTo(_importParams.Configuration, true);
            _importParams.Mappings.Clear();
            _importParams.Mappings.AddCopy(_columnMappings);
        }

        #endregion

        #region Matching

        /// <summary>
        /// An exact match by string.Equals, which is ordinal and case-sensitive, returns the first
        /// such target at once. Otherwise only targets scoring above 0.8 are kept. For example,
        /// with scores 0.9 and 0.85 the 0.9 target wins, and equal scores go to the longer name.
        /// With no candidate the result is null.
        /// </summary>
        public ColumnTarget FindClosestName(IAnalyser analyser, string sourceName)
        {
            List<Tuple<float, ColumnTarget>> sublist = new List<Tuple<float, ColumnTarget>>();
            // The fixed "<Unmapped>" and "<New>" entries are compared too, because they are part
            // of this list.
            foreach (var tuple in _columnsTarget)
            {
                if (string.Equals(sourceName, tuple.Name))
                {
                    return tuple;
                }

                float compare = analyser.GetLikenessValue(sourceName, tuple.Name);
                if (compare > 0.8)
                {
                    sublist.Add(new Tuple<float, ColumnTarget>(compare, tuple));
                }
            }

            return sublist.OrderByDescending(tup => tup.Item1)
                .ThenByDescending(tup => tup.Item2.Name.Length)
                .Select(tup => tup.Item2).FirstOrDefault();
        }

        #endregion

        #region Settings

        /// <summary>
        /// Runs in the constructor, before any Parameters assignment, with defaults of clipboard,
        /// an empty path and all three flags off.
        /// </summary>
        private void SettingsLoad()
        {
            _importSource = ViewSettings.GetValue("Source", ImportSource.Clipboard);
            _strFilePath = ViewSettings.GetValue("FilePath", string.Empty);
            _matchCase = ViewSettings.GetValue("MatchCase", false);
            _ignoreSymbols = ViewSettings.GetValue("IgnoreSymbols", false);
            _overWrite = ViewSettings.GetValue("OverWrite", false);
        }

        /// <summary>
        /// Called only from a successful Import, so changes made in a window that is closed any
        /// other way are not persisted.
        /// </summary>
        private void SettingsSave()
        {
            ViewSettings["Source"] = _importSource;
            ViewSettings["FilePath"] = _strFilePath;
            ViewSettings["MatchCase"] = _matchCase;
            ViewSettings["IgnoreSymbols"] = _ignoreSymbols;
            ViewSettings["OverWrite"] = _overWrite;
        }

        #endregion
    }
}
