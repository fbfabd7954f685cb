/*
 * Carries the XML exchange settings over the shared base configuration: a container path, an
 * element name, table and record names, and the FieldsAsAttributes flag. Clone and SetFrom copy
 * these after the base fields, and SetFrom copies them only from another ConfigurationXML.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.WEB.Shared;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    public class ConfigurationXML : BaseConfiguration
    {
        //
        // Constructors
        // 
        public ConfigurationXML()
        {
            _containerPath = String.Empty;
            // ElementName starts as "*", and the table and record names start as "Table" and
            // "Record"; the container path starts empty.
            _elementName = "*";
            _tableName = "Table";
            _recordName = "Record";
            _fieldsAsAttributes = false;
        }
        /// <summary>
        /// Each XML field is a string or a boolean, so assignment is enough to give the clone
        /// independent values.
        /// </summary>
        private ConfigurationXML(ConfigurationXML configCopy)
        : base(configCopy)
        {
            this._containerPath = configCopy._containerPath;
            this._elementName = configCopy._elementName;
            this._tableName = configCopy._tableName;
            this._recordName = configCopy._recordName;
            this._fieldsAsAttributes = configCopy._fieldsAsAttributes;
        }

        //
        // Attributes
        // 
        private string _containerPath;
        private string _elementName;
        private string _tableName;
        private string _recordName;
        private bool _fieldsAsAttributes;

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
                _elementName = value;
            }
        }

        public string TableName
        {
            get
            {
                return this._tableName;
            }
            set
            {
                this._tableName = value;
            }
        }
        public string RecordName
        {
            get
            {
                return this._recordName;
            }
            set
            {
                this._recordName = value;
            }
        }
        public bool FieldsAsAttributes
        {
            get
            {
                return this._fieldsAsAttributes;
            }
            set
            {
                this._fieldsAsAttributes = value;
            }
        }

        //
        // Methods
        //
        public override void SetFrom(Interface.IConfiguration configuration)
        {
            ConfigurationXML configXML = configuration as ConfigurationXML;
            base.SetFrom(configuration);
            // A source that is not XML still updates the base settings; only the five XML fields
            // below depend on this check.
            if (configXML != null)
            {
                this._containerPath = configXML._containerPath;
                this._elementName = configXML._elementName;
                this._tableName = configXML._tableName;
                this._recordName = configXML._recordName;
                this._fieldsAsAttributes = configXML._fieldsAsAttributes;
            }
        }

        /// <summary>
        /// Keeps the derived type, so callers holding a BaseConfiguration get a full XML copy.
        /// </summary>
        public override object Clone()
        {
            return new ConfigurationXML(this);
        }
    }
}
