/*
 * Extends the shared base configuration with JSON settings: a container path, an element name,
 * whether a root object is created and whether the format is compact. Copying follows the pattern
 * of the other formats: Clone uses a copy constructor, and SetFrom lays its fields over the base
 * ones.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.WEB.Shared;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    public class ConfigurationJSON : BaseConfiguration
    {
        //
        // Constructors
        // 
        public ConfigurationJSON()
        {
            // Both names start empty rather than null; CreateRootObject starts on and
            // CompactFormat starts off.
            this._containerPath = String.Empty;
            this._elementName = String.Empty;
            this._createRootObject = true;
            this._compactFormat = false;
        }
        /// <summary>
        /// All four JSON fields are strings or booleans, so plain assignment gives the clone its
        /// own values.
        /// </summary>
        private ConfigurationJSON(ConfigurationJSON configCopy)
        : base(configCopy)
        {
            this._containerPath = configCopy._containerPath;
            this._elementName = configCopy._elementName;
            this._createRootObject = configCopy._createRootObject;
            this._compactFormat = configCopy._compactFormat;
        }

        //
        // Attributes
        //
        private string _containerPath;
        private string _elementName;
        private bool _createRootObject;
        private bool _compactFormat;

        //
        // Properties
        //
        public string ContainerPath
        {
            get
            {
                return this._containerPath;
            }
            set
            {
                this._containerPath = value;
            }
        }

        public string ElementName
        {
            get
            {
                return this._elementName;
            }
            set
            {
                this._elementName = value;
            }
        }
        public bool CreateRootObject
        {
            get
            {
                return this._createRootObject;
            }
            set
            {
                this._createRootObject = value;
            }
        }
        public bool CompactFormat
        {
            get
            {
                return this._compactFormat;
            }
            set
            {
                this._compactFormat = value;
            }
        }

        //
        // Methods
        //
        public override void SetFrom(Interface.IConfiguration configuration)
        {
            // A configuration that is not JSON still has its base settings applied.
            ConfigurationJSON configJSON = configuration as ConfigurationJSON;
            base.SetFrom(configuration);
            if (configJSON != null)
            {
                // Reached only when the source is a ConfigurationJSON; otherwise these four fields
                // keep their current values.
                this._containerPath = configJSON._containerPath;
                this._elementName = configJSON._elementName;
                this._createRootObject = configJSON._createRootObject;
                this._compactFormat = configJSON._compactFormat;
            }
        }

        /// <summary>
        /// Returns a ConfigurationJSON, so a clone made through a base reference keeps the JSON
        /// settings.
        /// </summary>
        public override object Clone()
        {
            return new ConfigurationJSON(this);
        }
    }
}
