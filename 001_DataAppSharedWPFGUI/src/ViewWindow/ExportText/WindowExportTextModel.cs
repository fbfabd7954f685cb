/*
 * View model for a two-page export wizard: a Formatting page where an export configuration is
 * chosen and edited, then a SelectTarget page choosing clipboard or file. Assigning Parameters
 * seeds scope and target, reopens the last-used configuration type from view settings and starts a
 * preview. Each configuration type is persisted as its own JSON file, loaded when selected and
 * saved when replaced or exported, while an editor panel mirrors the current configuration.
 * Previews run as background actions whose completion is marshalled to the UI dispatcher, and a
 * tracker field serves both as busy flag and as the token identifying the latest preview.
 * CompleteOperation("Export") flushes the editor, saves state and writes the results back into
 * Parameters.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Interface;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Mapper;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText.Params;
using WelmeLio.Core.Architecture.Interface;
using WelmeLio.Core.Architecture.Logging;
using WelmeLio.Core.Architecture.Logging.Extentions;
using WelmeLio.Core.Architecture.Logging.Interface;
using WelmeLio.Core.Extensions;
using WelmeLio.Core.IO.Common;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.WPFGUI.Messages;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.Engine.Actions.AsyncExchange;
using System;
using System.IO;
using System.Text;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.Text.TextFile;

namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText
{

    public class WindowExportTextModel : BaseWindowViewModel,
                                         IConfigOwner,
                                         INotifyPropertyChanged
    {
        /// <summary>
        /// Shared with the caller: read when assigned and written back by UpdateReturnParams when
        /// the export completes.
        /// </summary>
        private ExportTextParams _exportParams;
        /// <summary>
        /// PageIndex exposes these as integers, so Formatting is 0 and SelectTarget is 1.
        /// </summary>
        public enum ExportPage
        {
            Formatting,
            SelectTarget
        }

        public enum ExportScope
        {
            Document,
            Selection
        }

        public enum ExportTarget
        {
            Clipboard,
            File,
        }


        private ExportPage _exportPage;
        
        private string _strExportDescription;
        private string _strExportMessage;

        private ExportScope _documentScope;
        private ExportTarget _exportTarget;
        private string _strFilePath;

        private IConfiguration _currentConfig;
        private IConfigEditor _currentConfigPanel;
        private string _previewText;

        /// <summary>
        /// Subfolder under the user data path where one JSON rule file per configuration type is
        /// kept.
        /// </summary>
        private readonly string _rootStorePath = "Export";

        /// <summary>
        /// Passed as RowCount, so a preview formats at most this many rows.
        /// </summary>
        private int _previewLines = 30;

        private RelayCommand _relayCmdBrowseFile;
        private RelayCommand _relayCmdSetCurrentConfig;
        private RelayCommand _relayCmdPrevious;
        private RelayCommand _relayCmdNext;

        /// <summary>
        /// Non-null while a preview is running; the completion handler also compares against it to
        /// drop results from superseded previews.
        /// </summary>
        private ITracker _trackerFormatText;
        
        /// <summary>
        /// Target and file path come from saved view settings before Parameters is assigned; a
        /// non-null target in Parameters overrides them.
        /// </summary>
        public WindowExportTextModel()
        {
            SettingsLoad();
        }

        protected override void DisposeObject()
        {
            // Goes through the setter, which with null skips the configuration and preview steps
            // and only refreshes ExportMode and the description.
            Parameters = null;

            base.DisposeObject();
        }

        public ExportTextParams Parameters
        {
            get
            {
                return _exportParams;
            }
            set
            {
                // Reassigning the same instance is ignored.
                if (!Equals(_exportParams, value))
                {
                    _exportParams = value;

                    if (_exportParams != null)
                    {
                        // Backing fields are written directly so their setters do not each restart
                        // the preview; ExportMode is announced afterwards.
                        _documentScope = _exportParams.DocumentScope;
                        if (_exportParams.ExportTarget != null)
                            _exportTarget = (ExportTarget)_exportParams.ExportTarget;

                        // "ConfigRule" holds the last configuration type chosen, defaulting to
                        // csv; its saved rule file is reused because forceCreate is false.
                        ShowConfiguration(ViewSettings.GetValue("ConfigRule", "csv"), false);
                        
                        Target_CheckPreview(true);
                    }

                    RaisePropertyChanged("ExportMode");

                    UpdateMessage();
                }
            }
        }

        public int PageIndex
        {
            get { return (int)_exportPage; }
        }

        public ExportPage CurrentPage
        {
            get
            {
                return _exportPage;
            }
            set
            {
                // On a page change the title, index and description are refreshed; entering
                // SelectTarget regenerates the preview only if there is no preview text yet.
                if (SetAndNotify(ref _exportPage, value, "CurrentPage"))
                {
                    RaisePropertyChanged("ExportTitle");
                    RaisePropertyChanged("PageIndex");
                    
                    UpdateMessage();

                    switch (_exportPage)
                    {
                        case ExportPage.SelectTarget:
                            Target_CheckPreview(false);
                            break;
                    }
                }
            }
        }

        public IConfiguration CurrentConfiguration
        {
            get { return _currentConfig; }
            private set
            {
                // Order matters: the old panel is detached first because its setter copies its
                // edits into CurrentConfiguration, which must still be the old configuration at
                // that point; only then is the old rule saved.
                if (!Equals(_currentConfig, value))
                {
                    // Kept so the new editor can take values from the previous configuration after
                    // the field is overwritten.
                    var configOld = _currentConfig;

                    if (_currentConfig != null)
                    {
                        CurrentConfigurationPanel = null;
                        Rule_ToFile(_currentConfig);
                    }

                    _currentConfig = value;

                    if (_currentConfig != null)
                    {
                        // Assigning the panel loads it from the new configuration;
                        // SetFrom(configOld) is then applied on top, after Initialise registers
                        // this model as its owner.
                        CurrentConfigurationPanel = ConfigViewMapper.CreateEditorViewModel<IConfiguration, IConfigEditor>(_currentConfig);
                        CurrentConfigurationPanel.Initialise(this);
                        CurrentConfigurationPanel.SetFrom(configOld);
                    }

                    RaisePropertyChanged("CurrentConfiguration");
                    RaisePropertyChanged("CurrentConfigurationPanel");

                    // Any configuration switch always regenerates the preview.
                    Target_CheckPreview(true);
                }
            }
        }

        public IConfigEditor CurrentConfigurationPanel
        {
            get { return _currentConfigPanel; }
            private set
            {
                // The outgoing panel is unsubscribed and its values copied into the current
                // configuration; the incoming one is loaded from it and subscribed so edits can
                // refresh the preview.
                if (!Equals(_currentConfigPanel, value))
                {
                    if (_currentConfigPanel != null)
                    {
                        _currentConfigPanel.PropertyChanged -= _currentConfigPanel_PropertyChanged;
                        _currentConfigPanel.CopyTo(CurrentConfiguration, false);
                    }

                    _currentConfigPanel = value;

                    if (_currentConfigPanel != null)
                    {
                        _currentConfigPanel.SetFrom(CurrentConfiguration);
                        _currentConfigPanel.PropertyChanged += _currentConfigPanel_PropertyChanged;
                    }
                }
            }
        }

        public String ExportTitle
        {
            get
            {
                StringBuilder strTitle = new StringBuilder();
                
                // Built from the current page's enum name passed through AddSpace.
                strTitle.Append(_exportPage.ToString().AddSpace());

                return strTitle.ToString();
            }
        }

        public string ExportDescription
        {
            get
            {
                return _strExportDescription;
            }
            set
            {
                SetAndNotify(ref _strExportDescription, value, "ExportDescription");
            }
        }

        public string ExportMessage
        {
            get
            {
                return _strExportMessage;
            }
            set
            {
                if (SetAndNotify(ref _strExportMessage, value, "ExportMessage"))
                {
                    RaisePropertyChanged("ShowExportMessage");
                }
            }
        }

        /// <summary>
        /// Derived from ExportMessage, whose setter raises this property's change.
        /// </summary>
        public bool ShowExportMessage
        {
            get
            {
                return !string.IsNullOrEmpty(_strExportMessage);
            }
        }

        public int PreviewLines
        {
            get { return _previewLines; }
            set
            {
                // A change of row count regenerates the preview only while on the SelectTarget
                // page.
                if (SetAndNotify(ref _previewLines, value, "PreviewLines"))
                {
                    switch (_exportPage)
                    {
                        case ExportPage.SelectTarget:
                            Target_CheckPreview(true);
                            break;
                    }
                }
            }
        }

        public ExportScope DocumentScope
        {
            get { return _documentScope; }
            set
            {
                // Switching scope regenerates the preview; Document asks the source callback for
                // the whole document.
                if (SetAndNotify(ref _documentScope, value, "DocumentScope"))
                {
                    Target_CheckPreview(true);
                }
            }
        }

        public ExportTarget ExportMode
        {
            get { return _exportTarget; }
            set
            {
                if (SetAndNotify(ref _exportTarget, value, "ExportMode"))
                {
                    
                    // FilePathEnabled derives from the target, so it must be announced whenever
                    // the target changes.
                    RaisePropertyChanged("FilePathEnabled");

                    Target_CheckPreview(true);
                }
            }
        }

        /// <summary>
        /// Constant, but re-announced on every activation of the view.
        /// </summary>
        public bool CanEditExportMode
        {
            get
            {
                return true;
            }
        }

        public string FilePath
        {
            get
            {
                return _strFilePath;
            }
            set
            {
                if (SetAndNotify(ref _strFilePath, value, "FilePath"))
                {
                    Target_CheckPreview(true);
                }
            }
        }

        public bool FilePathEnabled
        {
            get { return _exportTarget == ExportTarget.File; }
        }


        public ITracker TaskFormatText
        {
            get
            {
                return _trackerFormatText;
            }
            set
            {
                SetAndNotify(ref _trackerFormatText, value, "TaskFormatText");
            }
        }

        public string PreviewText
        {
            get
            {
                return _previewText;
            }
            set
            {
                SetAndNotify(ref _previewText, value, "PreviewText");
            }
        }

        /// <summary>
        /// Null until Parameters is assigned.
        /// </summary>
        public IColumnCollection Columns
        {
            get
            {
                return _exportParams?.SourceColumns;
            }
        }


        /// <summary>
        /// Switches to the configuration type named case-insensitively, loading its saved rule
        /// unless forceCreate is set. Empty or unrecognised names leave the current configuration
        /// and the "ConfigRule" setting untouched; Rule_FromFile otherwise always returns an
        /// instance. Parameters must already be set, since its CultureCode is copied into the new
        /// configuration. Example: "JSON" lowercases to "json", loads or creates ConfigurationJSON
        /// and stores "JSON" as the rule.
        /// </summary>
        public void ShowConfiguration(string strConfigType, bool forceCreate)
        {
            if (string.IsNullOrEmpty(strConfigType))
                return;

            IConfiguration configNew = null;

            switch (strConfigType.ToLower())
            {
                case "csv":
                    configNew = Rule_FromFile(() => new ConfigurationCSV(), forceCreate);
                    break;

                case "json":
                    configNew = Rule_FromFile(() => new ConfigurationJSON(), forceCreate);
                    break;

                case "xml":
                    configNew = Rule_FromFile(() => new ConfigurationXML(), forceCreate);
                    break;

                case "html":
                    configNew = Rule_FromFile(() => new ConfigurationHTML(), forceCreate);
                    break;

                case "markdown":
                    configNew = Rule_FromFile(() => new ConfigurationMarkdown(), forceCreate);
                    break;

                case "token":
                    configNew = Rule_FromFile(() => new ConfigurationToken(), forceCreate);
                    break;

                case "fixed":
                    configNew = Rule_FromFile(() => new ConfigurationFixedWidth(), forceCreate);
                    break;

                case "sql":
                    configNew = Rule_FromFile(() => new ConfigurationSQL(), forceCreate);
                    break;
            }

            if (configNew != null)
            {
                ViewSettings["ConfigRule"] = strConfigType;

                // Text-based configurations with no encoding get UTF-8.
                CheckTextEncoding(configNew);

                configNew.CultureCode = _exportParams.CultureCode;

                // Triggers saving of the previous rule and replacement of the editor panel.
                CurrentConfiguration = configNew;
            }
        }


        /// <summary>
        /// Only "Export" completes, returning true after copying editor edits into the
        /// configuration, persisting the rule and settings, and filling Parameters; any other
        /// parameter returns false.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "Export")
            {
                if (_currentConfigPanel != null)
                    _currentConfigPanel.CopyTo(CurrentConfiguration, false);
                Rule_ToFile(_currentConfig);
                SettingsSave();
                UpdateReturnParams();
                return true;
            }

            return false;
        }


        public bool CanCompleteOperation(string parameter)
        {
            if (parameter == "Export")
            {
                // Export is allowed only on the SelectTarget page with a valid target and no
                // preview still running; other operations are always allowed.
                if ((_exportPage == ExportPage.SelectTarget) && Target_IsValid() && !Background_IsActive())
                {
                    return true;
                }

                return false;
            }
            else
                return true;
        }

        protected override void OnViewActivated()
        {
            // Forced to renegotiate clipboard when window appears
            ClipboardManager.CheckClipboardData();

            // Re-announced so bindings re-read it each time the window is shown.
            RaisePropertyChanged("CanEditExportMode");

            base.OnViewActivated();
        }


        public RelayCommand CommandBrowseFile
        {
            get
            {
                // Each command is created on first access and the same instance returned
                // afterwards.
                return _relayCmdBrowseFile ?? (_relayCmdBrowseFile = new RelayCommand(
                        param => this.ActionBrowseFile(param),
                        param => this.ActionCanBrowseFile(param))
                    );
            }
        }

        public RelayCommand CommandSetCurrentConfig
        {
            get
            {
                return _relayCmdSetCurrentConfig ?? (_relayCmdSetCurrentConfig = new RelayCommand(
                        param => this.ActionSetCurrentConfig(param),
                        param => this.ActionCanSetCurrentConfig(param))
                    );
            }
        }

        public RelayCommand CommandPrevious
        {
            get
            {
                return _relayCmdPrevious ?? (_relayCmdPrevious = new RelayCommand(
                        param => this.ActionPrevious(param),
                        param => this.ActionCanPrevious(param))
                    );
            }
        }

        public RelayCommand CommandNext
        {
            get
            {
                return _relayCmdNext ?? (_relayCmdNext = new RelayCommand(
                        param => this.ActionNext(param),
                        param => this.ActionCanNext(param))
                    );
            }
        }


        /// <summary>
        /// Only acts for a file target. The mediator must report the message handled and the dialog
        /// must report Proceed before the path changes; setting FilePath then regenerates the
        /// preview.
        /// </summary>
        private void ActionBrowseFile(object objParams)
        {
            if (_exportTarget == ExportTarget.File)
            {
                MsgShowSaveFile msgFile = new MsgShowSaveFile()
                {
                    Title = "Select Target File",
                    Filter = "Tabular Text Files (*.csv, *.psv, *.tsv, *.tab, *.txt, *.log)|*.csv;*.psv;*.tsv;*.tab;*.txt;*.log" +
                             "|JSON Files (*.json)|*.json" +
                             "|XML Files (*.xml)|*.xml" +
                             "|HTML Files (*.htm)|*.htm;*.html" +
                             "|Fixed Width Files (*.prn)|*.prn" +
                             "|SQL Files (*.sql)|*.sql" +
                             "|All Files (*.*)|*.*",
                    FileName = this.FilePath
                };

                if (WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Mediator.SendOne(this, msgFile))
                {
                    if (msgFile.Proceed)
                    {
                        this.FilePath = msgFile.FileName;
                    }
                }
            }
        }

        private bool ActionCanBrowseFile(object objParam)
        {
            if (_exportTarget == ExportTarget.File)
            {
                return true;
            }
            else
            {
                return false;
            }
        }


        private void ActionSetCurrentConfig(object objParams)
        {
            // GetParameter falls back to an empty string, which ShowConfiguration ignores.
            string strType = objParams.GetParameter(string.Empty);

            ShowConfiguration(strType, false);
        }

        private bool ActionCanSetCurrentConfig(object objParam)
        {
            return true;
        }


        private void ActionPrevious(object objParams)
        {
            // Only SelectTarget can step back, to Formatting.
            switch (_exportPage)
            {
                case ExportPage.Formatting:
                    break;

                case ExportPage.SelectTarget:
                    CurrentPage = ExportPage.Formatting;
                    break;

                default:
                    break;
            }
        }

        private bool ActionCanPrevious(object objParam)
        {
            switch (_exportPage)
            {
                case ExportPage.Formatting:
                    return false;

                case ExportPage.SelectTarget:
                    return true;
            }

            return false;
        }

        private void ActionNext(object objParam)
        {
            // Only Formatting can step forward, to SelectTarget.
            switch (_exportPage)
            {
                case ExportPage.Formatting:
                    CurrentPage = ExportPage.SelectTarget;
                    break;

                default:
                    break;
            }
        }

        private bool ActionCanNext(object objParam)
        {
            switch (_exportPage)
            {
                case ExportPage.Formatting:
                    return true;

                case ExportPage.SelectTarget:
                    return false;
            }

            ExportMessage = string.Empty;
            return true;
        }

        private void _currentConfigPanel_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // Editor edits regenerate the preview only while the Formatting page is shown.
            switch (_exportPage)
            {
                case ExportPage.Formatting:
                    Target_CheckPreview(true);
                    break;
            }
        }


        private bool Target_IsValid()
        {
            // Clipboard always counts as valid; a file target needs a path that FilePathCheck
            // accepts as a save location.
            switch (_exportTarget)
            {
                case ExportTarget.Clipboard:
                    return true;

                case ExportTarget.File:
                    return FilePathCheck.IsValidSaveLocation(_strFilePath);

                default:
                    return true;
            }
        }

        private bool Background_IsActive()
        {
            // The tracker stays set until the completion handler for the current preview clears
            // it, so Export stays disabled meanwhile.
            return _trackerFormatText != null;
        }

        /// <summary>
        /// Cancels the running preview and optionally clears its text; the tracker itself is
        /// replaced by the next StartExportTextPreview.
        /// </summary>
        private void Background_Cancel(bool killText)
        {
            if (_trackerFormatText != null)
            {
                _trackerFormatText.Cancel();
            }

            if (killText)
            {
                PreviewText = string.Empty;
            }
        }
        
        private void UpdateMessage()
        {
            switch (_exportPage)
            {
                case ExportPage.Formatting:
                    ExportDescription = "Select the target from which to export";
                    break;

                case ExportPage.SelectTarget:
                    ExportDescription = "Configure how the target should be parsed";
                    break;
            }
        }

        
        /// <summary>
        /// With alwaysLoad false the preview is rebuilt only when its text is empty; with true any
        /// running preview is cancelled, its text cleared and a new one started.
        /// </summary>
        private void Target_CheckPreview(bool alwaysLoad)
        {
            if (string.IsNullOrEmpty(_previewText) || alwaysLoad)
            {
                this.Background_Cancel(true);
                this.StartExportTextPreview();
            }
        }

        private void StartExportTextPreview()
        {
            // A null Parameters or a callback returning null starts nothing, leaving the preview
            // empty.
            IReportSource source = _exportParams?.GetSource(_documentScope == ExportScope.Document);

            if (source == null)
                return;

            // The configuration comes from the editor panel, so unsaved edits show in the preview;
            // a panel must exist by this point.
            var previewParams = new ExportTextPreviewParams
            {
                Source = source,
                Configuration = CurrentConfigurationPanel.ToConfiguration(),
                RowCount = _previewLines
            };

            // Storing the new tracker both marks the preview busy and makes it the only one whose
            // result will be accepted.
            TaskFormatText = Messenger.Start<ExportTextPreviewAction, ExportTextPreviewParams, ExportTextPreviewResult>(previewParams, AsyncExportTextPreviewComplete);
        }

        private void AsyncExportTextPreviewComplete(ITracker<ExportTextPreviewResult> tracker)
        {
            // Posts to the UI dispatcher so the result is applied and properties change on the UI
            // thread.
            Application.Current.Dispatcher.BeginInvoke(new Action<ITracker<ExportTextPreviewResult>>(SyncExportTextPreviewComplete), tracker);
        }

        private void SyncExportTextPreviewComplete(ITracker<ExportTextPreviewResult> tracker)
        {
            // Results from a preview that has since been replaced are ignored.
            if (!ReferenceEquals(tracker, _trackerFormatText))
                return;

            // Clearing the tracker ends the busy state that blocks Export.
            TaskFormatText = null;

            try
            {
                // Reading the result can throw; the error is logged and the preview text stays as
                // cleared when the preview started.
                var results = tracker.Result;

                PreviewText = results.Result;
            }
            catch (Exception exc)
            {
                AppLog.Output.WriteError("Export preview.", exc);
                exc = exc.GetInnerException();
            }

            // Makes WPF re-evaluate CanExecute so the Export command updates now that the preview
            // has finished.
            CommandManager.InvalidateRequerySuggested();
        }



        private  void CheckTextEncoding(IConfiguration configNew)
        {
            IConfigurationText configText = configNew as IConfigurationText;

            if (configText != null)
            {
                if (configText.Encoding == null)
                {
                    configText.Encoding = TextFileEncoding.EncodingSupported.Utf8;
                }
            }
        }


        /// <summary>
        /// Clipboard exports return a null path; the returned configuration is built from the
        /// editor panel rather than taken from CurrentConfiguration.
        /// </summary>
        private void UpdateReturnParams()
        {
            this._exportParams.DocumentScope = DocumentScope;

            this._exportParams.ExportTarget = ExportMode;
            switch (ExportMode)
            {
                case ExportTarget.Clipboard:
                    this._exportParams.TargetPath = null;
                    break;

                case ExportTarget.File:
                    this._exportParams.TargetPath = this.FilePath;
                    break;
            }

            this._exportParams.Configuration = CurrentConfigurationPanel.ToConfiguration();
        }


        /// <summary>
        /// Loads the saved rule for T unless forceCreate is set, falling back to createRule when
        /// there is no file or it fails to load. A file that fails to decode is logged and deleted
        /// so later loads do not hit it again. Example: T = ConfigurationCSV reads
        /// UserDataPath\Export\ConfigurationCSV.json.
        /// </summary>
        private T Rule_FromFile<T>(Func<T> createRule, bool forceCreate) where T : IConfiguration
        {
            string strFilePath = Rule_GetPath(typeof(T));

            T rcCurrent = default(T);

            // Try to load rule
            try
            {
                if (!forceCreate && File.Exists(strFilePath))
                {
                    // The reader detects a byte order mark, defaulting to UTF-8.
                    using (var reader = new StreamReader(strFilePath, Encoding.UTF8, true))
                    {
                        rcCurrent = JSON.DecodeFrom<T>(reader);
                    }
                }
            }
            catch (Exception exc)
            {
                AppLog.Output.WriteError("Loading rule", "Export Window", exc);

                try
                {
                    File.Delete(strFilePath);
                }
                catch
                {
                }
            }

            if (rcCurrent == null)
            {
                rcCurrent = createRule();
            }

            return rcCurrent;
        }

        /// <summary>
        /// Overwrites the rule file for the object's runtime type; on failure the possibly partial
        /// file is deleted. Null does nothing.
        /// </summary>
        private void Rule_ToFile<T>(T rcSave) where T : IConfiguration
        {
            if (rcSave == null)
                return;

            var strFilePath = Rule_GetPath(rcSave.GetType());

            try
            {
                using (var objWriter = new StreamWriter(strFilePath, false, Encoding.UTF8))
                {
                    JSON.EncodeTo(rcSave, objWriter);
                }
            }
            catch (Exception exc)
            {
                AppLog.Output.WriteError("Saving rule", "Export Window", exc);

                try
                {
                    File.Delete(strFilePath);
                }
                catch
                {
                }
            }
        }

        private string Rule_GetPath(Type typeRule)
        {
            // The folder is created on every call, so loads and saves never fail for a missing
            // directory.
            string strRoot = AppEnvironment.UserDataPath + @"\" + _rootStorePath;
            Directory.CreateDirectory(strRoot);
            // The file name is the type name, so each configuration type keeps exactly one rule
            // file.
            return strRoot + @"\" + typeRule.Name + ".json";
        }



        private void SettingsLoad()
        {
            // Missing settings default to the clipboard target and an empty path.
            _exportTarget = ViewSettings.GetValue<ExportTarget>("Target", ExportTarget.Clipboard);
            _strFilePath = ViewSettings.GetValue<string>("FilePath", string.Empty);
        }

        private void SettingsSave()
        {
            // Called only when an export completes, so abandoned sessions keep the previous target
            // and path.
            ViewSettings["Target"] = _exportTarget;

            ViewSettings["FilePath"] = _strFilePath;
        }
    }
}
