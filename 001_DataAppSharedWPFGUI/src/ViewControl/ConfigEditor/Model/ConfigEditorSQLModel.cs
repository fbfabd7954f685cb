/*
 * Holds the editable state for SQL export settings: table name, output format, optional key
 * column, whether to use column types and whether to emit a table definition. Initialise fills the
 * key-column choices from the owner's columns. SetFrom loads values from a ConfigurationSQL, and
 * CopyTo and ToConfiguration write them back. Differences compares the model with a configuration
 * to report unsaved edits. Each step calls the base class first, so the shared fields are handled
 * before the SQL-specific ones.
 */
using System;
using System.Collections.ObjectModel;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Interface;
using DataApp.Shared.Engine.ExchangeEdit.Constant;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText.Model;
using WelmeLio.Core.Text.Helper;


namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorSQLModel : ConfigEditorBaseModel
    {
        #region Fields

        private string _tableName;
        private SQLOutputFormat _outputFormat;
        private uint? _keyColumnID;
        private bool _useColumnTypes;
        private bool _includeTableDef;

        private readonly ListEntryCollection<SQLOutputFormat> _listOutputFormats;
        private readonly ObservableCollection<ColumnSource> _columnsSource;

        #endregion

        #region Constructor

        public ConfigEditorSQLModel()
        {
            // These defaults are also what ToConfiguration writes when SetFrom was never called; a
            // table named "Table", parameterized output and no key column.
            _tableName = "Table";
            _outputFormat = SQLOutputFormat.Parameterized;
            _keyColumnID = null;
            _useColumnTypes = false;
            _includeTableDef = false;

            _listOutputFormats = new ListEntryCollection<SQLOutputFormat>();
            // The format list starts empty and is not filled anywhere in this class.
            _columnsSource = new ObservableCollection<ColumnSource>();
        }

        #endregion

        #region Public

        public override void Initialise(IConfigOwner owner)
        {
            // Clearing first keeps repeated Initialise calls from stacking duplicate entries; if
            // owner.Columns is null the list stays empty.
            _columnsSource.Clear();
            if (owner.Columns != null)
                foreach (var column in owner.Columns)
                    _columnsSource.Add(new ColumnSource(column.Name, column.ID));

            base.Initialise(owner);
        }

        public override void SetFrom(IConfiguration configuration)
        {
            // The as-cast gives null for any other configuration type, so only the base fields are
            // then loaded and the SQL properties keep their current values.
            var config = configuration as Engine.ExchangeEdit.Configuration.ConfigurationSQL;
            base.SetFrom(configuration);

            if (config != null)
            {
                // Assigning through the properties rather than the fields raises change
                // notifications, and setting OutputFormat this way also refreshes CanChangeKey.
                TableName = config.TableName;
                OutputFormat = config.OutputFormat;
                KeyColumnID = config.KeyColumnID;
                UseColumnTypes = config.UseColumnTypes;
                IncludeTableDef = config.IncludeTableDef;
            }
        }

        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            var config = configuration as Engine.ExchangeEdit.Configuration.ConfigurationSQL;
            base.CopyTo(configuration, reset);

            if (config != null)
            {
                config.TableName = TableName;
                config.OutputFormat = OutputFormat;
                config.KeyColumnID = KeyColumnID;
                config.UseColumnTypes = UseColumnTypes;
                config.IncludeTableDef = IncludeTableDef;
            }

            // The same object that was passed in is returned, updated in place, so calls can be
            // chained.
            return configuration;
        }

        public override IConfiguration ToConfiguration()
        {
            // A fresh ConfigurationSQL with reset set to true gives a full snapshot of the model.
            return CopyTo(new Engine.ExchangeEdit.Configuration.ConfigurationSQL(), true);
        }

        public override void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            var config = configuration as Engine.ExchangeEdit.Configuration.ConfigurationSQL;
            base.Differences(configuration, out loadChange, out saveChange);

            // SQL fields only affect saveChange; loadChange comes from the base comparison alone.
            // A KeyColumnID of null equals null, but null against 3 counts as a change.
            if (config != null)
                if ((TableName != config.TableName) ||
                    (OutputFormat != config.OutputFormat) ||
                    (KeyColumnID != config.KeyColumnID) ||
                    (UseColumnTypes != config.UseColumnTypes) ||
                    (IncludeTableDef != config.IncludeTableDef))
                    saveChange = true;
        }

        #endregion

        #region Properties

        public string TableName
        {
            get => _tableName;
            set => SetAndNotify(ref _tableName, value); 
        }

        public SQLOutputFormat OutputFormat
        {
            get => _outputFormat;
            set {
                // CanChangeKey is raised only when SetAndNotify reports an actual change, so
                // re-setting the same format does not notify.
                if (SetAndNotify(ref _outputFormat, value))
                    RaisePropertyChanged(nameof(CanChangeKey));
            }
        }

        public uint? KeyColumnID
        {
            get => _keyColumnID;
            set => SetAndNotify(ref _keyColumnID, value);
        }

        /// <summary>
        /// False under the default Parameterized format, so the key choice starts disabled; any
        /// other format enables it.
        /// </summary>
        public bool CanChangeKey => (_outputFormat != SQLOutputFormat.Parameterized);

        public bool UseColumnTypes
        {
            get => _useColumnTypes;
            set => SetAndNotify(ref _useColumnTypes, value);
        }

        public bool IncludeTableDef
        {
            get => _includeTableDef;
            set => SetAndNotify(ref _includeTableDef, value);
        }

        public ListEntryCollection<SQLOutputFormat> OutputFormats => _listOutputFormats;

        public ObservableCollection<ColumnSource> ColumnsSource => _columnsSource;

        #endregion
    }
}
