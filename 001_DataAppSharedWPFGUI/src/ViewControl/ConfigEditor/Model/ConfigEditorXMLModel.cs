/*
 * Bindable editor state for five XML settings: a container path, an element name, a table name, a
 * record name and a fields-as-attributes flag. SetFrom fills the properties from a
 * ConfigurationXML after the base settings, CopyTo writes them back onto one, and ToConfiguration
 * creates a new ConfigurationXML through CopyTo. In Differences the base model sets both out flags
 * first. A change to the path or element name then raises loadChange, and a change to any of the
 * other three raises saveChange, so a single edit can flag just one side.
 */
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorXMLModel : ConfigEditorBaseModel
    {
        #region Declarations

        /// <summary>
        /// These are the backing fields for the five properties, and the constructor gives them
        /// defaults so the model can be edited and compared before SetFrom runs.
        /// </summary>
        private string _strContainerPath;
        private string _elementName;
        private string _tableName;
        private string _recordName;
        private bool   _fieldsAsAttributes;

        #endregion

        // -------------------------------------
        #region Construction

        public ConfigEditorXMLModel()
        {
            _strContainerPath = string.Empty;
            // ElementName starts as "*" and ContainerPath as empty. These defaults reach a
            // configuration only through CopyTo.
            _elementName      = "*";
            _tableName        = "Table";
            _recordName       = "Record";
            _fieldsAsAttributes = false;
        }

        /// <summary>
        /// Base settings load for any configuration. The five XML values are replaced only when the
        /// object is a ConfigurationXML; otherwise they keep their current or default values.
        /// </summary>
        public override void SetFrom(IConfiguration configuration)
        {
            ConfigurationXML xml = configuration as ConfigurationXML;

            base.SetFrom(configuration);

            if (xml != null)
            {
                // Assigning through the properties sends each value through SetAndNotify, so bound
                // views see the loaded values.
                this.ContainerPath      = xml.ContainerPath;
                this.ElementName        = xml.ElementName;
                this.TableName          = xml.TableName;
                this.RecordName         = xml.RecordName;
                this.FieldsAsAttributes = xml.FieldsAsAttributes;
            }
        }

        #endregion

        // -------------------------------------
        #region Model 2 View Methods

        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            // The editor values are written into the given object, which is then returned; a
            // configuration that is not XML receives only the base settings.
            ConfigurationXML xml = configuration as ConfigurationXML;

            // Only the base call uses reset; this model writes the same five values whatever its
            // value.
            base.CopyTo(configuration, reset);

            if (xml != null)
            {
                xml.ContainerPath        = this.ContainerPath;
                xml.ElementName          = this.ElementName;
                xml.TableName            = this.TableName;
                xml.RecordName           = this.RecordName;
                xml.FieldsAsAttributes   = this.FieldsAsAttributes;
            }

            return configuration;
        }

        /// <summary>
        /// A new ConfigurationXML is filled with reset true, so the result holds the base settings
        /// plus the current editor values.
        /// </summary>
        public override IConfiguration ToConfiguration()
        {
            return this.CopyTo(new ConfigurationXML(), true);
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
            ConfigurationXML xml = configuration as ConfigurationXML;

            // The base call assigns both out parameters, and the checks below can only set them to
            // true, never back to false.
            base.Differences(configuration, out loadChange, out saveChange);

            if (xml != null)
            {
                // LoadChange related configuration
                if ((this.ContainerPath      != xml.ContainerPath) ||
                    (this.ElementName        != xml.ElementName))
                {
                    // For example, ElementName "*" here against "Item" in the configuration sets
                    // loadChange but leaves saveChange as the base set it.
                    loadChange = true;
                }

                // SaveChange related configuration
                if ((this.TableName          != xml.TableName) ||
                    (this.RecordName         != xml.RecordName) ||
                    (this.FieldsAsAttributes != xml.FieldsAsAttributes))
                {
                    // A change to either name, or FieldsAsAttributes going from false to true,
                    // flags only the save side.
                    saveChange = true;
                }
            }
        }

        #endregion

        // -------------------------------------
        #region Properties

        public string ContainerPath
        {
            get => _strContainerPath;
            // Each setter passes its field by ref and its nameof name to SetAndNotify from the
            // base model, in the same way as the four properties below.
            set => SetAndNotify(ref _strContainerPath, value, nameof(ContainerPath));
        }

        public string ElementName
        {
            get => _elementName;
            set => SetAndNotify(ref _elementName, value, nameof(ElementName));
        }

        public string TableName
        {
            get => _tableName;
            set => SetAndNotify(ref _tableName, value, nameof(TableName));
        }

        public string RecordName
        {
            get => _recordName;
            set => SetAndNotify(ref _recordName, value, nameof(RecordName));
        }

        public bool FieldsAsAttributes
        {
            get => _fieldsAsAttributes;
            set => SetAndNotify(ref _fieldsAsAttributes, value, nameof(FieldsAsAttributes));
        }
        #endregion
    }
}
