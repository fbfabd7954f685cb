/*
 * Holds the JSON editor settings on top of ConfigEditorBaseModel: where elements sit in the file,
 * which elements to load, and two output-format flags. SetFrom reads them from a
 * ConfigurationJSON, and CopyTo and ToConfiguration write them back. Differences reports a path or
 * element change as needing a reload and a format-flag change as affecting only saving. For a
 * configuration of another type only the base settings take part.
 */
using System;
using System.Collections.Generic;

using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;

namespace DataApp.Shared.WPFGUI.ViewControl.ConfigEditor.Model
{
    public class ConfigEditorJSONModel : ConfigEditorBaseModel
    {
        private string _strContainerPath;
        private string _strElementName;

        private bool _createRootObject;

        private bool _compactFormat;

        /// <summary>
        /// Default constructor
        /// </summary>
        public ConfigEditorJSONModel() : base()
        {
            _strContainerPath = string.Empty;
            _strElementName = "*";

            _createRootObject = true;
            _compactFormat = false;
        }

        public override void SetFrom(IConfiguration configuration)
        {
            // The cast happens before the base call, so a non-JSON configuration still updates the
            // shared settings and leaves the JSON fields as they are.
            ConfigurationJSON jsonConfig = configuration as ConfigurationJSON;
            // The base settings are taken from a configuration of any type; the JSON fields below
            // change only for a JSON configuration.
            base.SetFrom(configuration);
            
            if (jsonConfig != null)
            {
                ContainerPath = jsonConfig.ContainerPath;
                ElementName = jsonConfig.ElementName;

                CreateRootObject = jsonConfig.CreateRootObject;

                CompactFormat = jsonConfig.CompactFormat;
            }
        }

        public override IConfiguration CopyTo(IConfiguration configuration, bool reset)
        {
            ConfigurationJSON jsonConfig = configuration as ConfigurationJSON;
            // The shared part is copied first, and the JSON fields only when the target is a
            // ConfigurationJSON; the same object is returned either way.
            base.CopyTo(configuration, reset);

            if (jsonConfig != null)
            {
                jsonConfig.ContainerPath = ContainerPath;
                jsonConfig.ElementName = ElementName;

                jsonConfig.CreateRootObject = CreateRootObject;

                jsonConfig.CompactFormat = CompactFormat;
            }

            return configuration;
        }

        public override IConfiguration ToConfiguration()
        {
            // A fresh ConfigurationJSON is filled from every setting, with reset passed on to
            // base.CopyTo as true.
            return CopyTo(new ConfigurationJSON(), true);
        }

        public override void Differences(IConfiguration configuration, out bool loadChange, out bool saveChange)
        {
            ConfigurationJSON jsonConfig = configuration as ConfigurationJSON;
            // Both flags start from base.Differences and are only ever raised here.
            base.Differences(configuration, out loadChange, out saveChange);

            if (jsonConfig != null)
            {
                // The path and element names decide which elements are read, so a change to either
                // requires reloading the data.
                if (ContainerPath != jsonConfig.ContainerPath || ElementName != jsonConfig.ElementName)
                    loadChange = true;

                // These two flags only change how output is written, so they raise saveChange
                // alone.
                if (CreateRootObject != jsonConfig.CreateRootObject || CompactFormat != jsonConfig.CompactFormat)
                    saveChange = true;
            }
        }

        /// <summary>
        /// Get/set the path, where elements can be found within the JSON file
        /// </summary>
        public string ContainerPath
        {
            get { return _strContainerPath; }
            set { SetAndNotify(ref _strContainerPath, value); }
        }

        /// <summary>
        /// Get/set one or more element names or a set of element names that can be loaded
        /// (e.g. "List;Table;Data", "*"). All elements when empty.
        /// </summary>
        public string ElementName
        {
            get { return _strElementName; }
            set { SetAndNotify(ref _strElementName, value); }
        }

        public bool CreateRootObject
        {
            get { return _createRootObject; }
            set { SetAndNotify(ref _createRootObject, value); }
        }

        public bool CompactFormat
        {
            get { return _compactFormat; }
            set { SetAndNotify(ref _compactFormat, value); }
        }
    }
}
