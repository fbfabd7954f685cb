/*
 * Holds the editable text-file settings shared by configuration editors: compression, encoding, a
 * specific code page, line separator, header row, extra trailing line and culture code. SetFrom
 * fills the properties from a BaseConfiguration, CopyTo and ToConfiguration write them back, and
 * Differences compares them against a stored configuration. Changing TextEncoding calls the
 * UpdateEncodingHeader hook and refreshes EnableEncodingsSpecific. The three ListEntryCollection
 * fields supply the drop-down choices, each built from a delegate.
 */
#region Using directives

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Interface;

using WelmeLio.Core.Common;
using WelmeLio.Core.TextTable.Shared;
using static WelmeLio.Core.Text.Extensions.LineBreak;
using WelmeLio.Core.Text.Helper;
using static WelmeLio.Core.Text.TextFile.TextFileEncoding;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using DataApp.Shared.WPFGUI.Helper;

#endregion

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorBaseModel : NotificationObject, IConfigEditor
    {
        private bool _compressed;
        private EncodingSupported? _fileEncoding;
        private string _encodingSpecific;
        private Format _lineSeperator;
        private bool _bHasHeader;
        private bool _appendExtraLine;
        private string _cultureCode;

        private readonly ListEntryCollection<Format> _listLineSeperators;
        private readonly ListEntryCollection<EncodingSupported> _listEndodings;
        private readonly ListEntryCollection<string> _listEndodingsSpecific;

        /// <summary>
        /// These starting values must match those in Reset, so a new editor and a reset editor look
        /// the same.
        /// </summary>
        public ConfigEditorBaseModel()
        {
            _compressed = false;
            _fileEncoding = EncodingSupported.UTF8Encoding;
            _encodingSpecific = null;
            _lineSeperator = Format.CRLF;
            _bHasHeader = true;
            _appendExtraLine = false;
            _cultureCode = null;

            _listLineSeperators = new ListEntryCollection<Format>(DropDownLists.GetLineSeperators);
            // The lambda is needed because the list expects a delegate with no arguments, while
            // GetTextFileEncoding takes a flag.
            _listEndodings = new ListEntryCollection<EncodingSupported>(()=>DropDownLists.GetTextFileEncoding(true));
            _listEndodingsSpecific = new ListEntryCollection<string>(GetEncodings);
        }

        #region Public Methods

        public virtual void Initialise(IConfigOwner owner) { }

        /// <summary>
        /// Does nothing when configuration is null or not a BaseConfiguration, because the cast
        /// with "as" then yields null. Assigning through the properties rather than the fields lets
        /// the TextEncoding setter run its follow-up steps.
        /// </summary>
        public virtual void SetFrom(IConfiguration configuration)
        {
            var config = configuration as BaseConfiguration;
            if (config != null)
            {
                this.Compressed = config.Compressed;
                this.TextEncoding = config.Encoding;
                this.EncodingSpecific = config.EncodingSpecific;
                this.LineSeperator = config.LineSeperator;
                this.FirstRowHeader = config.HasHeader;
                this.AppendExtraLine = config.AppendExtraLine;
                this.CultureCode = config.CultureCode;
            }
        }

        public virtual void Reset()
        {
            this.Compressed = false;
            this.TextEncoding = EncodingSupported.UTF8Encoding;
            this.EncodingSpecific = null;
            this.LineSeperator = Format.CRLF;
            this.FirstRowHeader = true;
            this.AppendExtraLine = false;
            this.CultureCode = null;
        }

        public virtual void AfterLoad(IConfiguration configurationLoaded) { }

        /// <summary>
        /// Writes only into a BaseConfiguration or a derived type. Any other object, or null, comes
        /// back unchanged.
        /// </summary>
        public virtual IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            var config = configuration as BaseConfiguration;
            if (config != null)
            {
                config.Compressed = this.Compressed;
                config.Encoding = this.TextEncoding;
                config.EncodingSpecific = this.EncodingSpecific;
                config.LineSeperator = this.LineSeperator;
                config.HasHeader = this.FirstRowHeader;
                config.AppendExtraLine = this.AppendExtraLine;
                config.CultureCode = this.CultureCode;
            }
            return configuration;
        }

        public virtual IConfiguration ToConfiguration()
        {
            var configuration = this.CopyTo(new BaseConfiguration(), true);
            return configuration;
        }

        /// <summary>
        /// loadChange is set when the stored data must be re-read: the encoding, code page or
        /// header row differs. Any differing field sets saveChange. For example, if only
        /// LineSeperator differs, the result is loadChange=false, saveChange=true. If only
        /// FirstRowHeader differs, both are true. For a null or non-BaseConfiguration argument,
        /// both stay false.
        /// </summary>
        public virtual void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            var config = configuration as BaseConfiguration;

            loadChange = false;
            saveChange = false;

            if (config != null)
            {
                if (this.Compressed != config.Compressed)
                    saveChange = true;
                if (this.TextEncoding != config.Encoding || this.EncodingSpecific != config.EncodingSpecific)
                {
                    loadChange = true;
                    saveChange = true;
                }
                if (this.LineSeperator != config.LineSeperator)
                    saveChange = true;
                if (this.FirstRowHeader != config.HasHeader)
                {
                    loadChange = true;
                    saveChange = true;
                }
                if(this.AppendExtraLine!=config.AppendExtraLine || this.CultureCode != config.CultureCode)
                    saveChange = true;
            }
        }

        #endregion

        #region Properties

        public bool Compressed
        {
            get { return _compressed; }
            set { SetAndNotify(ref _compressed, value); }
        }

        public EncodingSupported? TextEncoding
        {
            get { return _fileEncoding; }
            set
            {
                // The follow-up steps run only when SetAndNotify reports that the value really
                // changed, so setting the same encoding again does nothing more.
                if (SetAndNotify(ref _fileEncoding, value))
                {
                    UpdateEncodingHeader();
                    // EnableEncodingsSpecific has no backing field, so its change has to be
                    // announced here whenever TextEncoding changes.
                    RaisePropertyChanged("EnableEncodingsSpecific");
                }
            }
        }
        public string EncodingSpecific
        {
            get { return _encodingSpecific; }
            set { SetAndNotify(ref _encodingSpecific, value); }
        }

        public Format LineSeperator
        {
            get { return _lineSeperator; }
            set { SetAndNotify(ref _lineSeperator, value); }
        }

        public bool FirstRowHeader
        {
            get { return _bHasHeader; }
            set { SetAndNotify(ref _bHasHeader, value); }
        }

        public bool AppendExtraLine
        {
            get { return _appendExtraLine; }
            set { SetAndNotify(ref _appendExtraLine, value); }
        }

        public string CultureCode
        {
            get { return _cultureCode; }
            set { SetAndNotify(ref _cultureCode, value); }
        }

        public ListEntryCollection<Format> LineSeperators { get { return _listLineSeperators; } }
        public ListEntryCollection<EncodingSupported> EncodingsSupported { get { return _listEndodings; } }
        /// <summary>
        /// Always true, so the encoding drop-down can always be edited.
        /// </summary>
        public bool EnableEncodings { get { return true; } }

        public ListEntryCollection<string> EncodingsSpecific { get { return _listEndodingsSpecific; } }
        public bool EnableEncodingsSpecific
        {
            // The specific code page list is enabled only for the Windows choice. A null
            // TextEncoding gives false.
            get { return this.TextEncoding == EncodingSupported.Windows; }
        }

        #endregion

        #region Methods

        /// <summary>
        /// Empty here. Derived editors can override it to react to a changed encoding.
        /// </summary>
        protected virtual void UpdateEncodingHeader() { }

        /// <summary>
        /// Lists every encoding the runtime reports, sorted by name. Each entry pairs a label made
        /// from the upper-cased name and the display name with the plain name. For example, name
        /// "utf-8" with display name "Unicode (UTF-8)" gives the label "UTF-8 - Unicode (UTF-8)"
        /// and the value "utf-8". Because this is an iterator, the work runs only when the list
        /// enumerates it.
        /// </summary>
        private IEnumerable<ListEntry<string>> GetEncodings()
        {
            var encodings = Encoding.GetEncodings().OrderBy(ei => ei.Name);

            foreach (var enc in encodings)
                yield return new ListEntry<string>(enc.Name.ToUpper() + " - " + enc.DisplayName, enc.Name);
        }
        #endregion
    }
}
