/*
 * Bindable editor state for eight delimiter settings: open, close and separator strings plus a
 * newline flag, one set for records and one for fields. The constructor seeds the strings from
 * TokenSet.CreateCSV. SetFrom reads the values from a ConfigurationToken's Tokens after the base
 * settings, and CopyTo writes them back onto that object. ToConfiguration builds a new
 * ConfigurationToken through CopyTo with reset true. Differences keeps whatever the base model
 * decided and then sets both loadChange and saveChange when any of the eight values differs from
 * the configuration.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.TextTable.Shared;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorTokenModel : ConfigEditorBaseModel
    {
        #region Declarations


        /// <summary>
        /// These are the backing fields for the eight properties, so a new model can be shown and
        /// compared before SetFrom is ever called.
        /// </summary>
        private string _strRecordOpen;
        private string _strRecordClose;
        private string _strRecordSeparate;
        private bool   _recordSeparateNewLine;
        private string _strFieldOpen;
        private string _strFieldClose;
        private string _strFieldSeparate;
        private bool   _fieldSeparateNewLine;

        #endregion

        // -------------------------------------
        #region Construction

        public ConfigEditorTokenModel()
        {
            // CreateCSV supplies the six starting strings, so a new model shows the same tokens as
            // a default CSV token set.
            TokenSet defaultTokens = TokenSet.CreateCSV();

            _strRecordOpen        = defaultTokens.RecordOpen;
            _strRecordClose       = defaultTokens.RecordClose;
            _strRecordSeparate    = defaultTokens.RecordSeparate;
            // The two newline flags are not read from defaultTokens; they start false whatever
            // CreateCSV holds.
            _recordSeparateNewLine= false;
            _strFieldOpen         = defaultTokens.FieldOpen;
            _strFieldClose        = defaultTokens.FieldClose;
            _strFieldSeparate     = defaultTokens.FieldSeparate;
            _fieldSeparateNewLine = false;
        }

        /// <summary>
        /// Base settings load for any configuration. The eight token values are replaced only when
        /// the object is a ConfigurationToken; any other type leaves them at their current or
        /// default values.
        /// </summary>
        public override void SetFrom(IConfiguration configuration)
        {
            // The as-cast gives null for a null or non-token configuration instead of throwing,
            // and the null check below relies on that.
            ConfigurationToken csv = configuration as ConfigurationToken;

            // The base call runs first and takes the configuration as it is.
            base.SetFrom(configuration);

            if (csv != null)
            {
                // Each value is assigned through its property, not its field, so every change
                // passes through SetAndNotify.
                this.RecordOpen         = csv.Tokens.RecordOpen;
                this.RecordClose        = csv.Tokens.RecordClose;
                this.RecordSeparate     = csv.Tokens.RecordSeparate;
                this.RecordSeparateNewLine = csv.Tokens.RecordSeparateNewLine;
                this.FieldOpen          = csv.Tokens.FieldOpen;
                this.FieldClose         = csv.Tokens.FieldClose;
                this.FieldSeparate      = csv.Tokens.FieldSeparate;
                this.FieldSeparateNewLine = csv.Tokens.FieldSeparateNewLine;
            }
        }

        #endregion

        // -------------------------------------
        #region Model 2 View Methods

        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            // The editor values are written into the given object, which is then returned. Base
            // settings are always written; the token values are written only when the object is a
            // ConfigurationToken.
            ConfigurationToken csv = configuration as ConfigurationToken;

            base.CopyTo(configuration, reset);

            if (csv != null)
            {
                // The values go into the Tokens object the configuration already holds, so that
                // object must exist before these assignments.
                csv.Tokens.RecordOpen         = this.RecordOpen;
                csv.Tokens.RecordClose        = this.RecordClose;
                csv.Tokens.RecordSeparate     = this.RecordSeparate;
                csv.Tokens.RecordSeparateNewLine = this.RecordSeparateNewLine;
                csv.Tokens.FieldOpen          = this.FieldOpen;
                csv.Tokens.FieldClose         = this.FieldClose;
                csv.Tokens.FieldSeparate      = this.FieldSeparate;
                csv.Tokens.FieldSeparateNewLine = this.FieldSeparateNewLine;

                // When reset is true, as ToConfiguration passes it, Tokens is replaced with a new
                // TokenSet built from the one just filled in, and the configuration keeps that new
                // instance.
                if (reset || (csv.Tokens == null))
                {
                    csv.Tokens = new TokenSet(csv.Tokens);
                }
            }

            // The argument itself is returned so calls can be chained, as ToConfiguration does.
            return configuration;
        }

        /// <summary>
        /// A fresh ConfigurationToken receives the base settings and all eight token values through
        /// CopyTo with reset true.
        /// </summary>
        public override IConfiguration ToConfiguration()
        {
            return this.CopyTo(new ConfigurationToken(), true);
        }

        #endregion

        // -------------------------------------
        #region Difference Methods

        /// <summary>
        /// Compares against a specific configuration to determine which (if
        /// any) of the specific differences will cause the load or save to
        /// fail.
        /// Note: this is called internally to access the different methods.
        /// </summary>
        /// <param name="configuration">
        /// the configuration being compared.
        /// </param>
        /// <param name="loadChange">
        /// indicates that we need to recreate the connection because of
        /// a change in a read parameter.
        /// </param>
        /// <param name="saveChange">
        /// indicates that we need to recreate the connection because of
        /// a change in a write parameter.
        /// </param>
        public override void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            ConfigurationToken csv = configuration as ConfigurationToken;

            // The base comparison assigns both out flags first, as C# requires before this method
            // returns. The checks below can only raise the flags to true and never clear them.
            base.Differences(configuration, out loadChange, out saveChange);

            if (csv != null)
            {
                // Unlike the XML model, which splits its settings between the two flags, any
                // record-token mismatch here sets both. String != compares contents
                // case-sensitively, and null counts as different from an empty string.
                if ((this.RecordOpen             != csv.Tokens.RecordOpen) ||
                    (this.RecordClose            != csv.Tokens.RecordClose) ||
                    (this.RecordSeparate         != csv.Tokens.RecordSeparate) ||
                    (this.RecordSeparateNewLine  != csv.Tokens.RecordSeparateNewLine))
                {
                    loadChange = true;
                    saveChange = true;
                }

                // The field group follows the same rule. For example, FieldSeparate "," in the
                // model against ";" in the configuration sets both loadChange and saveChange, just
                // as a record mismatch would.
                if ((this.FieldOpen              != csv.Tokens.FieldOpen) ||
                    (this.FieldClose             != csv.Tokens.FieldClose) ||
                    (this.FieldSeparate          != csv.Tokens.FieldSeparate) ||
                    (this.FieldSeparateNewLine   != csv.Tokens.FieldSeparateNewLine))
                {
                    loadChange = true;
                    saveChange = true;
                }
            }
        }

        #endregion

        // -------------------------------------
        #region Properties

        public string RecordOpen
        {
            get => _strRecordOpen;
            // Each setter passes its backing field by ref, together with the nameof property name,
            // to SetAndNotify in the base model, so the notified name follows any rename.
            set => SetAndNotify(ref _strRecordOpen, value, nameof(RecordOpen));
        }

        public string RecordClose
        {
            get => _strRecordClose;
            set => SetAndNotify(ref _strRecordClose, value, nameof(RecordClose));
        }

        public string RecordSeparate
        {
            get => _strRecordSeparate;
            set => SetAndNotify(ref _strRecordSeparate, value, nameof(RecordSeparate));
        }

        public bool RecordSeparateNewLine
        {
            get => _recordSeparateNewLine;
            set => SetAndNotify(ref _recordSeparateNewLine, value, nameof(RecordSeparateNewLine));
        }

        public string FieldOpen
        {
            get => _strFieldOpen;
            set => SetAndNotify(ref _strFieldOpen, value, nameof(FieldOpen));
        }

        public string FieldClose
        {
            get => _strFieldClose;
            set => SetAndNotify(ref _strFieldClose, value, nameof(FieldClose));
        }

        public string FieldSeparate
        {
            get => _strFieldSeparate;
            set => SetAndNotify(ref _strFieldSeparate, value, nameof(FieldSeparate));
        }

        public bool FieldSeparateNewLine
        {
            get => _fieldSeparateNewLine;
            set => SetAndNotify(ref _fieldSeparateNewLine, value, nameof(FieldSeparateNewLine));
        }

        #endregion
    }
}
