/*
 * Defines the settings objects for reading and writing delimited text. ExchangeOptionsCSV holds
 * the detection and cell-size options. BaseConfiguration holds the file-level settings that all
 * format configurations share: encoding, compression, header, line break and culture.
 * ConfigurationCSV adds encoding-header, delimiter, surround and line-skipping settings. Clone
 * duplicates an object through a copy constructor chained to the base, and SetFrom overwrites this
 * object from another configuration, applying the base part first and its own fields only when the
 * source is of its own type.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.Text.Constant;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.WEB.Shared;
using System;
using System.Text;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    /// <summary>
    /// Options for a CSV exchange; the parameterless constructor turns every flag off, while
    /// Default and Empty return named presets.
    /// </summary>
    public class ExchangeOptionsCSV : Interface.IExchangeOptions
    {
        //
        // Constructors
        // 
        public ExchangeOptionsCSV()
        {
            this._autoDetectEnabled = false;
            this._useProfileOpenClose = false;
            this._useProfileEscape = false;
            // This is assigned to the field directly, so the starting value does not pass through
            // CleanMaxCellSize the way the property setter does.
            this._maxCellSize = 131072;
        }
        /// <summary>
        /// Field-by-field copy, used only by Clone.
        /// </summary>
        private ExchangeOptionsCSV(ExchangeOptionsCSV configCopy)
        {
            this._autoDetectEnabled = configCopy._autoDetectEnabled;
            this._useProfileOpenClose = configCopy._useProfileOpenClose;
            this._useProfileEscape = configCopy._useProfileEscape;
            this._maxCellSize = configCopy._maxCellSize;
        }

        //
        // Attributes
        //
        private bool _autoDetectEnabled;
        private bool _useProfileOpenClose;
        private bool _useProfileEscape;
        private int _maxCellSize;

        //
        // Properties
        //
        public bool AutoDetectEnabled
        {
            get
            {
                return _autoDetectEnabled;
            }
            set
            {
                _autoDetectEnabled = value;
            }
        }

        public bool UseProfileOpenClose
        {
            get
            {
                return _useProfileOpenClose;
            }
            set
            {
                _useProfileOpenClose = value;
            }
        }

        public bool UseProfileEscape
        {
            get
            {
                return _useProfileEscape;
            }
            set
            {
                _useProfileEscape = value;
            }
        }

        public int MaxCellSize
        {
            get
            {
                return this._maxCellSize;
            }
            set
            {
                //Ensure min and max
                value = ParserConstants.CleanMaxCellSize(value);

                // The getter then returns the adjusted value, which can differ from the one the
                // caller assigned.
                this._maxCellSize = value;
            }
        }

        //
        // Methods
        //
        public object Clone()
        {
            return new ExchangeOptionsCSV(this);
        }

        /// <summary>
        /// Preset with auto detection and open/close profile use turned on; because it sets values
        /// through the properties, MaxCellSize goes through CleanMaxCellSize.
        /// </summary>
        public static ExchangeOptionsCSV Default() =>
            new ExchangeOptionsCSV()
            {
                AutoDetectEnabled = true,
                UseProfileOpenClose = true,
                UseProfileEscape = false,
                MaxCellSize = 131072
            };

        /// <summary>
        /// Same as Default except that AutoDetectEnabled and UseProfileOpenClose are off, which
        /// matches the state the parameterless constructor leaves.
        /// </summary>
        public static ExchangeOptionsCSV Empty() =>
            new ExchangeOptionsCSV()
            {
                AutoDetectEnabled = false,
                UseProfileOpenClose = false,
                UseProfileEscape = false,
                MaxCellSize = 131072
        };
    }

    /// <summary>
    /// Settings shared by every exchange format; each format configuration derives from it and
    /// extends Clone and SetFrom.
    /// </summary>
    public class BaseConfiguration : Interface.IConfiguration, Interface.IConfigurationText
    {
        //
        // Constructors
        // 
        public BaseConfiguration()
        {
            this._readOnly = false;
            this._compressed = false;
            // Encoding stays null until it is set; the fallback used for auto detection is a
            // separate field, and that one does start as UTF8.
            this._fileEncoding = null;  //Do not default to UTF8
            this._encodingSpecific = null;
            this._autoDetectFallbackEncoding = TextFileEncoding.EncodingSupported.UTF8;
            this._bHasHeader = true;
            this._lineSeperator = LineBreak.Format.CRLF;
            // _cultureCode is left null here, so ResolveCulture returns the current culture until
            // CultureCode is set.
            this._appendExtraLine = false;
        }
        /// <summary>
        /// Copies every base field, including the culture code; the derived copy constructors chain
        /// here, so a clone duplicates the shared settings once.
        /// </summary>
        protected BaseConfiguration(BaseConfiguration configCopy)
        {
            this._readOnly = configCopy._readOnly;
            this._compressed = configCopy._compressed;
            this._fileEncoding = configCopy._fileEncoding;
            this._encodingSpecific = configCopy._encodingSpecific;
            this._autoDetectFallbackEncoding = configCopy._autoDetectFallbackEncoding;
            this._bHasHeader = configCopy._bHasHeader;
            this._lineSeperator = configCopy._lineSeperator;
            this._appendExtraLine = configCopy._appendExtraLine;
            this._cultureCode = configCopy._cultureCode;
        }

        //
        // Attributes
        // 
        private bool _readOnly;
        private bool _compressed;
        private TextFileEncoding.EncodingSupported? _fileEncoding;
        private string _encodingSpecific;
        private TextFileEncoding.EncodingSupported _autoDetectFallbackEncoding;
        private bool _bHasHeader;
        private LineBreak.Format _lineSeperator;
        private bool _appendExtraLine;
        private string _cultureCode;

        //
        // Properties
        //
        public bool ReadOnly
        {
            get
            {
                return this._readOnly;
            }
            set
            {
                this._readOnly = value;
            }
        }

        public bool Compressed
        {
            get
            {
                return this._compressed;
            }
            set
            {
                this._compressed = value;
            }
        }

        public TextFileEncoding.EncodingSupported? Encoding
        {
            get
            {
                return this._fileEncoding;
            }
            set
            {
                this._fileEncoding = value;
            }
        }

        public string EncodingSpecific
        {
            get
            {
                return this._encodingSpecific;
            }
            set
            {
                this._encodingSpecific = value;
            }
        }

        public TextFileEncoding.EncodingSupported AutoDetectFallbackEncoding
        {
            get
            {
                return this._autoDetectFallbackEncoding;
            }
            set
            {
                this._autoDetectFallbackEncoding = value;
            }
        }

        //
        // Methods
        //
        /// <summary>
        /// HasHeader only has effect when auto detecting 
        /// settings.  When create parser or writer HasHeader 
        /// will not impact writing/reading output.
        /// </summary>
        public bool HasHeader
        {
            get
            {
                return _bHasHeader;
            }
            set
            {
                _bHasHeader = value;
            }
        }

        public LineBreak.Format LineSeperator
        {
            get
            {
                return this._lineSeperator;
            }
            set
            {
                this._lineSeperator = value;
            }
        }

        public bool AppendExtraLine
        {
            get
            {
                return _appendExtraLine;
            }
            set
            {
                _appendExtraLine = value;
            }
        }

        /// <summary>
        /// Name of the culture typed cell text is read and written in (e.g. "en-GB"); null or
        /// empty is the current culture.
        /// </summary>
        public string CultureCode
        {
            get
            {
                return _cultureCode;
            }
            set
            {
                _cultureCode = value;
            }
        }

        /// <summary>
        /// Accepts any BaseConfiguration, including a derived format type, and copies only the
        /// shared fields; a null or unrelated configuration leaves this object unchanged.
        /// </summary>
        public virtual void SetFrom(Interface.IConfiguration configuration)
        {
            BaseConfiguration baseConfig = configuration as BaseConfiguration;
            if (baseConfig != null)
            {
                this._readOnly = baseConfig._readOnly;
                this._compressed = baseConfig._compressed;
                this._fileEncoding = baseConfig._fileEncoding;
                this._encodingSpecific = baseConfig._encodingSpecific;
                this._autoDetectFallbackEncoding = baseConfig._autoDetectFallbackEncoding;
                this._bHasHeader = baseConfig._bHasHeader;
                this._lineSeperator = baseConfig._lineSeperator;
                this._appendExtraLine = baseConfig._appendExtraLine;
                this._cultureCode = baseConfig._cultureCode;
            }
        }

        /// <summary>
        /// The culture for reading typed cell text: the one CultureCode names, else the current
        /// culture.
        /// </summary>
        public System.Globalization.CultureInfo ResolveCulture()
        {
            // A null code and an empty code both fall back to the current culture.
            if (string.IsNullOrEmpty(_cultureCode))
                return System.Globalization.CultureInfo.CurrentCulture;
            // CultureInfo.GetCultureInfo throws CultureNotFoundException for a name it does not
            // recognise, and it returns a cached, read-only culture.
            return System.Globalization.CultureInfo.GetCultureInfo(_cultureCode);
        }

        /// <summary>
        /// Each format configuration overrides this, so cloning through a BaseConfiguration
        /// reference still yields the derived type.
        /// </summary>
        public virtual object Clone()
        {
            return new BaseConfiguration(this);
        }
    }

    /// <summary>
    /// CSV settings on top of the shared base: an optional encoding header, a profile delimiter
    /// set, an active delimiter set, a cell separator, a surround mode and line skipping.
    /// </summary>
    public class ConfigurationCSV : BaseConfiguration
    {
        //
        // Constructors
        // 
        public ConfigurationCSV()
        {
            this._useEncodingHeader = false;
            this._encodingHeader = null;
            this._delimeterSetProfile = null;
            this._delimeterSet = null;
            this._cellSeperator = LineBreak.Format.CRLF;
            this._alwaysSurround = false;
            this._linesToSkip = 0;
            this._keepSkippedLines = false;
        }
        /// <summary>
        /// Both delimiter sets are rebuilt as new DelimeterSet objects from the source's fields, so
        /// the clone does not hold the same references; the fields are read directly, bypassing the
        /// lazy default in Delimeters.
        /// </summary>
        private ConfigurationCSV(ConfigurationCSV configCopy)
        : base(configCopy)
        {
            this._useEncodingHeader = configCopy._useEncodingHeader;
            this._encodingHeader = configCopy._encodingHeader;
            this._delimeterSetProfile = new DelimeterSet(configCopy._delimeterSetProfile);
            this._delimeterSet = new DelimeterSet(configCopy._delimeterSet);
            this._cellSeperator = configCopy._cellSeperator;
            this._alwaysSurround = configCopy._alwaysSurround;
            this._linesToSkip = configCopy._linesToSkip;
            this._keepSkippedLines = configCopy._keepSkippedLines;
        }

        //
        // Attributes
        // 
        private bool _useEncodingHeader;
        private string _encodingHeader;
        private DelimeterSet _delimeterSetProfile;
        private DelimeterSet _delimeterSet;
        private LineBreak.Format _cellSeperator;
        private bool _alwaysSurround;
        private int _linesToSkip;
        private bool _keepSkippedLines;

        //
        // Properties
        //
        public bool UseEncodingHeader
        {
            get
            {
                return this._useEncodingHeader;
            }
            set
            {
                this._useEncodingHeader = value;
            }
        }

        /// <summary>
        /// The setter also overwrites UseEncodingHeader: it becomes true for non-empty text and
        /// false for null or empty text. To make an explicit UseEncodingHeader value stick, assign
        /// it after EncodingHeader; for example, setting "" here turns the flag off.
        /// </summary>
        public string EncodingHeader
        {
            get
            {
                return this._encodingHeader;
            }
            set
            {
                this._encodingHeader = value;
                //Only use header if it is NOT empty or null
                this._useEncodingHeader = !String.IsNullOrEmpty(_encodingHeader);
            }
        }

        /// <summary>
        /// No default is created for the profile set, so it stays null until something is assigned.
        /// </summary>
        public DelimeterSet DelimetersProfile
        {
            get
            {
                return this._delimeterSetProfile;
            }
            set
            {
                this._delimeterSetProfile = value;
            }
        }

        public DelimeterSet Delimeters
        {
            get
            {
                // A null set, whether left from construction or from assigning null, is replaced
                // by the result of DelimeterSet.CreateCSV the next time this property is read.
                if (this._delimeterSet == null)
                {
                    this._delimeterSet = DelimeterSet.CreateCSV();
                }
                return this._delimeterSet;
            }
            set
            {
                this._delimeterSet = value;
            }
        }

        public LineBreak.Format CellSeperator
        {
            get
            {
                return this._cellSeperator;
            }
            set
            {
                this._cellSeperator = value;
            }
        }

        public bool AlwaysSurround
        {
            get
            {
                return this._alwaysSurround;
            }
            set
            {
                this._alwaysSurround = value;
            }
        }
        public int LinesToSkip
        {
            get
            {
                return _linesToSkip;
            }
            set
            {
                this._linesToSkip = value;
            }
        }

        public bool KeepSkippedLines
        {
            get
            {
                return _keepSkippedLines;
            }
            set
            {
                _keepSkippedLines = value;
            }
        }
        /// <summary>
        /// The type test comes before the base call, but the base part is applied in either case;
        /// the CSV fields are copied only from another ConfigurationCSV, again into fresh
        /// DelimeterSet objects.
        /// </summary>
        public override void SetFrom(Interface.IConfiguration configuration)
        {
            ConfigurationCSV configCSV = configuration as ConfigurationCSV;
            base.SetFrom(configuration);
            if (configCSV != null)
            {
                this._useEncodingHeader = configCSV._useEncodingHeader;
                this._encodingHeader = configCSV._encodingHeader;
                this._delimeterSetProfile = new DelimeterSet(configCSV._delimeterSetProfile);
                this._delimeterSet = new DelimeterSet(configCSV._delimeterSet);
                this._cellSeperator = configCSV._cellSeperator;
                this._alwaysSurround = configCSV._alwaysSurround;
                this._linesToSkip = configCSV._linesToSkip;
                this._keepSkippedLines = configCSV._keepSkippedLines;
            }
        }

        /// <summary>
        /// Returns a ConfigurationCSV built through the private copy constructor, which chains to
        /// the base copy.
        /// </summary>
        public override object Clone()
        {
            return new ConfigurationCSV(this);
        }
    }
}
