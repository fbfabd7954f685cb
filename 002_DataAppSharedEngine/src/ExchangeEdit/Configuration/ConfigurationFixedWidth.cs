/*
 * Holds the settings for fixed-width output on top of the base configuration: text written before
 * and after each row, the text between columns, and a cap on cell width. Clone goes through the
 * private copy constructor and SetFrom copies from another configuration, so a field added here
 * has to be added to both, as well as to the default constructor.
 */
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    public class ConfigurationFixedWidth : BaseConfiguration
    {
        public ConfigurationFixedWidth()
            : base()
        {
            _strRowOpen = String.Empty;
            _strRowClose = String.Empty;
            // By default rows get no opening or closing text and columns are split by a single
            // space.
            _strColumnSeparate = " ";
            // The width cap starts at 100.
            _maxCellWidth = 100;
        }

        /// <summary>
        /// Used only by Clone; the base constructor copies the shared settings before the four
        /// fields of this type are copied.
        /// </summary>
        private ConfigurationFixedWidth(ConfigurationFixedWidth configCopy)
            : base(configCopy)
        {
            _strRowOpen = configCopy._strRowOpen;
            _strRowClose = configCopy._strRowClose;
            _strColumnSeparate = configCopy._strColumnSeparate;
            _maxCellWidth = configCopy._maxCellWidth;
        }

        public String RowOpen
        {
            get
            {
                return _strRowOpen;
            }
            set
            {
                _strRowOpen = value;
            }
        }

        public String RowClose
        {
            get
            {
                return _strRowClose;
            }
            set
            {
                _strRowClose = value;
            }
        }

        public String ColumnSeparate
        {
            get
            {
                return _strColumnSeparate;
            }
            set
            {
                _strColumnSeparate = value;
            }
        }

        public int MaxCellWidth
        {
            get
            {
                return _maxCellWidth;
            }
            set
            {
                // Negative values are stored as 0, so -5 becomes 0; zero and positive values are
                // kept as given.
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
            // Any configuration that is not of this type gives null here.
            ConfigurationFixedWidth configReader = configuration as ConfigurationFixedWidth;
            // The base settings are copied from any configuration. The fields of this type are
            // copied only when the cast works.
            base.SetFrom(configuration);

            // Check if cast is completed
            if (configReader != null)
            {
                _strRowOpen = configReader._strRowOpen;
                _strRowClose = configReader._strRowClose;
                _strColumnSeparate = configReader._strColumnSeparate;
                _maxCellWidth = configReader._maxCellWidth;
            }
        }

        /// <summary>
        /// Clone object
        /// </summary>
        public override object Clone()
        {
            return new ConfigurationFixedWidth(this);
        }

        private String _strRowOpen;
        private String _strRowClose;
        private String _strColumnSeparate;
        private int _maxCellWidth;
    }
}
