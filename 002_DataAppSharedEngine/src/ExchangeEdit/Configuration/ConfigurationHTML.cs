/*
 * Holds the HTML exchange settings on top of the shared base configuration: an element index, an
 * attribute name and value, flags for including the document and the style, and the font name,
 * font size and wrapping. Clone and SetFrom copy these fields after the base ones, the same way
 * the other format configurations do.
 */
using WelmeLio.Core.Text;
using WelmeLio.Core.Text.Extensions;
using WelmeLio.Core.Text.TextFile;
using WelmeLio.Core.TextTable.Shared;
using WelmeLio.Core.WEB.Shared;
using System;

namespace DataApp.Shared.Engine.ExchangeEdit.Configuration
{
    public class ConfigurationHTML : BaseConfiguration
    {
        //
        // Constructors
        // 
        public ConfigurationHTML()
        {
            // ElementIndex is nullable but starts at 0, not null; the attribute strings start
            // empty rather than null.
            this._elementIndex = 0;
            this._attributeName = String.Empty;
            this._attributeValue = String.Empty;
            this._includeDocument = true;
            this._includeStyle = true;
            // The font starts as a fixed name at size 11, and text wrapping starts off.
            this._fontName = "Calibri";
            this._fontSize = 11;
            this._wrapText = false;
        }
        /// <summary>
        /// Copies each HTML field after the base copy; every field is a string or a value type, so
        /// plain assignment gives the clone independent values.
        /// </summary>
        private ConfigurationHTML(ConfigurationHTML configCopy)
        : base(configCopy)
        {
            this._elementIndex = configCopy._elementIndex;
            this._attributeName = configCopy._attributeName;
            this._attributeValue = configCopy._attributeValue;
            this._includeDocument = configCopy._includeDocument;
            this._includeStyle = configCopy._includeStyle;
            this._fontName = configCopy._fontName;
            this._fontSize = configCopy._fontSize;
            this._wrapText = configCopy._wrapText;
        }

        //
        // Attributes
        // 
        private int? _elementIndex;
        private string _attributeName;
        private string _attributeValue;
        private bool _includeDocument;
        private bool _includeStyle;
        private string _fontName;
        private double _fontSize;
        private bool _wrapText;

        //
        // Properties
        //
        public int? ElementIndex
        {
            get
            {
                return this._elementIndex;
            }
            set
            {
                this._elementIndex = value;
            }
        }

        public string AttributeName
        {
            get
            {
                return this._attributeName;
            }
            set
            {
                this._attributeName = value;
            }
        }

        public string AttributeValue
        {
            get
            {
                return this._attributeValue;
            }
            set
            {
                this._attributeValue = value;
            }
        }

        public bool IncludeDocument
        {
            get
            {
                return this._includeDocument;
            }
            set
            {
                this._includeDocument = value;
            }
        }

        public bool IncludeStyle
        {
            get
            {
                return this._includeStyle;
            }
            set
            {
                this._includeStyle = value;
            }
        }

        public string FontName
        {
            get
            {
                return this._fontName;
            }
            set
            {
                this._fontName = value;
            }
        }

        public double FontSize
        {
            get
            {
                return this._fontSize;
            }
            set
            {
                this._fontSize = value;
            }
        }

        public bool WrapText
        {
            get
            {
                return this._wrapText;
            }
            set
            {
                this._wrapText = value;
            }
        }

        //
        // Methods
        //
        public override void SetFrom(Interface.IConfiguration configuration)
        {
            // Applies the shared base fields from any BaseConfiguration, then the HTML fields only
            // when the source is also a ConfigurationHTML; otherwise those eight fields keep their
            // current values.
            ConfigurationHTML configHTML = configuration as ConfigurationHTML;
            base.SetFrom(configuration);
            if (configHTML != null)
            {
                this._elementIndex = configHTML._elementIndex;
                this._attributeName = configHTML._attributeName;
                this._attributeValue = configHTML._attributeValue;
                this._includeDocument = configHTML._includeDocument;
                this._includeStyle = configHTML._includeStyle;
                this._fontName = configHTML._fontName;
                this._fontSize = configHTML._fontSize;
                this._wrapText = configHTML._wrapText;
            }
        }

        /// <summary>
        /// Produces a ConfigurationHTML through the copy constructor, so the clone keeps the
        /// derived type even when it is called through a base reference.
        /// </summary>
        public override object Clone()
        {
            return new ConfigurationHTML(this);
        }
    }
}
