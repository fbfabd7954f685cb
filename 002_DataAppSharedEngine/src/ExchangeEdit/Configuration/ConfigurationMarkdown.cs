using DataApp.Shared.Engine.ExchangeEdit.Interface;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    public class ConfigurationMarkdown : BaseConfiguration
    {
        public ConfigurationMarkdown()
            : base()
        {
            // Cells default to a width of 100. Zero means no limit.
            _maxCellWidth = 100;
        }

        private ConfigurationMarkdown(ConfigurationMarkdown configCopy)
            : base(configCopy)
        {
            _maxCellWidth = configCopy._maxCellWidth;
        }

        public int MaxCellWidth
        {
            get
            {
                return _maxCellWidth;
            }
            set
            {
                value = Math.Max(0, value);
                _maxCellWidth = value;
            }
        }

        /// <summary>
        /// Sets the combination
        /// </summary>
        /// <param name="configuration"></param>
        public override void SetFrom(IConfiguration configuration)
        {
            ConfigurationMarkdown configurationOfType = configuration as ConfigurationMarkdown;
            // The base settings are copied from any configuration. The width is copied only when
            // the cast works.
            base.SetFrom(configuration);

            // Check if cast is completed
            if (configurationOfType != null)
            {
                _maxCellWidth = configurationOfType._maxCellWidth;
            }
        }

        /// <summary>
        /// Clone object
        /// </summary>
        public override object Clone()
        {
            return new ConfigurationMarkdown(this);
        }

        private int _maxCellWidth;
    }
}
