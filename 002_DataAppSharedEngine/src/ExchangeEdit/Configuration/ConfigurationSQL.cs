/*
 * Holds the settings for SQL script output: the table name, which statement form to write, an
 * optional key column ID, whether column types shape the values, and whether a table definition is
 * included. TextEncodingFactory sits beside it and turns a chosen encoding, or a named code page
 * in the custom case, into a System.Text.Encoding, falling back to the library's UTF-8 encoding
 * when none could be made. Both types clone by copying their fields through a copy constructor.
 */
using DataApp.Shared.Engine.ExchangeEdit.Constant;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    public class ConfigurationSQL : BaseConfiguration
    {
        public ConfigurationSQL()
            : base()
        {
            _tableName = "Table";
            // A new configuration writes INSERT statements into a table named Table.
            _outputFormat = SQLOutputFormat.INSERT;
            // With no key column ID the SQL target has no key column, and it writes nothing for
            // rows in UPDATE form.
            _keyColumnID = null;
            _useColumnTypes = false;
            _includeTableDef = false;
        }

        /// <summary>
        /// Used only by Clone; the base constructor copies the shared settings first.
        /// </summary>
        private ConfigurationSQL(ConfigurationSQL configCopy)
            : base(configCopy)
        {
            _tableName = configCopy._tableName;
            _outputFormat = configCopy._outputFormat;
            _keyColumnID = configCopy._keyColumnID;
            _useColumnTypes = configCopy._useColumnTypes;
            _includeTableDef = configCopy._includeTableDef;
        }

        public string TableName
        {
            get
            {
                return _tableName;
            }
            set
            {
                _tableName = value;
            }
        }

        public SQLOutputFormat OutputFormat
        {
            get
            {
                return _outputFormat;
            }
            set
            {
                _outputFormat = value;
            }
        }

        /// <summary>
        /// Null means no key column is chosen; a value is looked up by column ID in the source
        /// schema when the target opens.
        /// </summary>
        public uint? KeyColumnID
        {
            get
            {
                return _keyColumnID;
            }
            set
            {
                _keyColumnID = value;
            }
        }

        public bool UseColumnTypes
        {
            get
            {
                return _useColumnTypes;
            }
            set
            {
                _useColumnTypes = value;
            }
        }

        public bool IncludeTableDef
        {
            get
            {
                return _includeTableDef;
            }
            set
            {
                _includeTableDef = value;
            }
        }

        /// <summary>
        /// Sets the combination
        /// </summary>
        /// <param name="configuration"></param>
        public override void SetFrom(IConfiguration configuration)
        {
            // Null when the argument is not a ConfigurationSQL.
            ConfigurationSQL configReader = configuration as ConfigurationSQL;
            // The base settings are copied from any configuration. The SQL fields are copied only
            // when the cast works.
            base.SetFrom(configuration);

            // Check if cast is completed
            if (configReader != null)
            {
                _tableName = configReader._tableName;
                _outputFormat = configReader._outputFormat;
                _keyColumnID = configReader._keyColumnID;
                _useColumnTypes = configReader._useColumnTypes;
                _includeTableDef = configReader._includeTableDef;
            }
        }

        /// <summary>
        /// Clone object
        /// </summary>
        public override object Clone()
        {
            return new ConfigurationSQL(this);
        }

        private string _tableName;
        private SQLOutputFormat _outputFormat;
        private uint? _keyColumnID;
        private bool _useColumnTypes;
        private bool _includeTableDef;
    }

    /// <summary>
    /// Both fields are readonly and set only by the constructors, so a factory never changes after
    /// it is built.
    /// </summary>
    public class TextEncodingFactory : ITextEncodingFactory, System.ICloneable
    {
        // Code pages other than the Unicode ones and ASCII are only known once this provider is registered.
        static TextEncodingFactory() => System.Text.Encoding.RegisterProvider(System.Text.CodePagesEncodingProvider.Instance);

        public TextEncodingFactory()
        {
            // The default is UTF-8 with no code page name.
            _fileEncoding = WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported.UTF8;
            _encodingSpecific = string.Empty;
        }

        /// <summary>
        /// encodingSpecific is only read when fileEncoding is Custom.
        /// </summary>
        public TextEncodingFactory(WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported fileEncoding, string encodingSpecific)
        {
            _fileEncoding = fileEncoding;
            _encodingSpecific = encodingSpecific;
        }

        /// <summary>
        /// Used by Clone; being protected, subclasses may call it as well.
        /// </summary>
        protected TextEncodingFactory(TextEncodingFactory configCopy)
        {
            _fileEncoding = configCopy._fileEncoding;
            _encodingSpecific = configCopy._encodingSpecific;
        }

        public WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported Encoding => _fileEncoding;

        public string EncodingSpecific => _encodingSpecific;

        /// <summary>
        /// For Custom, the name in EncodingSpecific goes to Encoding.GetEncoding, and a blank name
        /// or one GetEncoding rejects leaves the result null. Any other choice is built by the
        /// library's CreateEncoding with false as its second argument. A result that is still null
        /// at the end is replaced by the library's UTF-8 encoding built with true.
        /// </summary>
        public System.Text.Encoding CreateEncoding()
        {
            System.Text.Encoding encodingToReturn = null;

            if (_fileEncoding == WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported.Custom)
            {
                if (!string.IsNullOrWhiteSpace(_encodingSpecific))
                {
                    try
                    {
                        // An unknown name throws here; the catch swallows it so the UTF-8 fallback
                        // below is used instead.
                        encodingToReturn = System.Text.Encoding.GetEncoding(_encodingSpecific);
                    }
                    catch
                    {
                        // Do Nothing
                    }
                }
            }
            else
            {
                encodingToReturn = WelmeLio.Core.Text.TextFile.TextFileEncoding.CreateEncoding(_fileEncoding, false);
            }

            // Check if still null
            if (encodingToReturn == null)
            {
                encodingToReturn = WelmeLio.Core.Text.TextFile.TextFileEncoding.CreateEncoding(WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported.UTF8, true);
            }

            // Return encoding
            return encodingToReturn;
        }

        public object Clone()
        {
            return new TextEncodingFactory(this);
        }

        private readonly WelmeLio.Core.Text.TextFile.TextFileEncoding.EncodingSupported _fileEncoding;
        private readonly string _encodingSpecific;
    }
}
