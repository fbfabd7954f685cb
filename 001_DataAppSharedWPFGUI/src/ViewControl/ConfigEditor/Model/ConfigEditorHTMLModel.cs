/*
 * Edits the settings of an HTML configuration: which element to read, chosen by an optional index
 * and an attribute name and value, and whether the document and its style are included, on top of
 * the settings kept by ConfigEditorBaseModel. SetFrom fills the model from a ConfigurationHTML,
 * and CopyTo or ToConfiguration write it back. Differences compares the model with a stored
 * configuration to report whether a change needs the data reloaded or only saved. Each overridden
 * method runs the base class step before handling the HTML fields.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorHTMLModel : ConfigEditorBaseModel
    {
        /// <summary>
        /// Defaults are set in the constructor: no element index, "id" as the attribute name, an
        /// empty attribute value, and both include flags on.
        /// </summary>
        private int? _elementIndex;
        private string _strAttributeName;
        private string _strAttributeValue;
        private bool _includeDocument;
        private bool _includeStyle;

        #region Construction....

        public ConfigEditorHTMLModel()
        {
            _elementIndex = null;
            _strAttributeName = "id";
            _strAttributeValue = string.Empty;
            _includeDocument = true;
            _includeStyle = true;
        }

        #endregion

        #region Functions......

        public override void SetFrom(IConfiguration configuration)
        {
            ConfigurationHTML configurationHTML = configuration as ConfigurationHTML;

            // The base settings are taken from a configuration of any type; when it is not a
            // ConfigurationHTML, the HTML fields are left unchanged.
            base.SetFrom(configuration);
            if (configurationHTML != null)
            {
                ElementIndex = configurationHTML.ElementIndex;
                AttributeName = configurationHTML.AttributeName;
                AttributeValue = configurationHTML.AttributeValue;

                IncludeDocument = configurationHTML.IncludeDocument;
                IncludeStyle = configurationHTML.IncludeStyle;
            }
        }

        /// <summary>
        /// Writes the base settings, then the HTML fields if the target is a ConfigurationHTML; a
        /// target of another type gets only the base settings. It returns the instance it was
        /// given.
        /// </summary>
        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            ConfigurationHTML configurationHTML = configuration as ConfigurationHTML;

            base.CopyTo(configuration, reset);
            if (configurationHTML != null)
            {
                configurationHTML.ElementIndex = ElementIndex;
                configurationHTML.AttributeName = AttributeName;
                configurationHTML.AttributeValue = AttributeValue;

                configurationHTML.IncludeDocument = IncludeDocument;
                configurationHTML.IncludeStyle = IncludeStyle;
            }

            return configuration;
        }

        public override IConfiguration ToConfiguration()
        {
            // A fresh ConfigurationHTML is filled with reset set to true, so the result holds only
            // the model's values.
            return CopyTo(new ConfigurationHTML(), true);
        }

        public override void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            ConfigurationHTML configurationHTML = configuration as ConfigurationHTML;

            // The base result is kept: the checks below only raise the flags and never lower them.
            base.Differences(configuration, out loadChange, out saveChange);
            if (configurationHTML != null)
            {
                // Any change to which element is selected needs a reload. ElementIndex is
                // nullable, so null against 0 counts as a change, while null against null does
                // not.
                if (ElementIndex != configurationHTML.ElementIndex ||
                    AttributeName != configurationHTML.AttributeName ||
                    AttributeValue != configurationHTML.AttributeValue)
                    loadChange = true;

                // The include flags affect only what is written, so a change to them needs a save
                // but no reload.
                if (IncludeDocument != configurationHTML.IncludeDocument ||
                    IncludeStyle != configurationHTML.IncludeStyle)
                    saveChange = true;
            }
        }

        #endregion

        #region Properties.....

        public int? ElementIndex
        {
            get { return _elementIndex; }
            set { this.SetAndNotify(ref _elementIndex, value); }
        }

        public string AttributeName
        {
            get { return _strAttributeName; }
            set { this.SetAndNotify(ref _strAttributeName, value); }
        }

        public string AttributeValue
        {
            get { return _strAttributeValue; }
            set { this.SetAndNotify(ref _strAttributeValue, value); }
        }

        public bool IncludeDocument
        {
            get { return _includeDocument; }
            set { this.SetAndNotify(ref _includeDocument, value); }
        }

        public bool IncludeStyle
        {
            get { return _includeStyle; }
            set { this.SetAndNotify(ref _includeStyle, value); }
        }

        #endregion
    }
}
