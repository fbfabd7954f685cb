/*
 * Holds the colors used to draw highlighted, muted and multi-line grid cells and view headers.
 * CreateSchema fills each color from the application resources by key, passing a default color
 * with every key. The copy constructor duplicates all six values; Color is a struct, so editing a
 * copy leaves the source scheme unchanged. The properties are plain get and set over the backing
 * fields and raise no change notification, so consumers must read them again after a change.
 */
using WelmeLio.Core.WPFGUI.Extensions;
using System.Windows;
using System.Windows.Media;

namespace DataApp.Shared.WPFGUI.AppearanceManagement.Model
{
    public class GridSchemeHighlight
    {
        public GridSchemeHighlight()
        {
        }

        /// <summary>
        /// Copies all six fields. A new color field must be added here as well as in CreateSchema,
        /// or copies will hold default(Color) for it.
        /// </summary>
        public GridSchemeHighlight(GridSchemeHighlight schemeCopy)
        {
            _highlightColor = schemeCopy._highlightColor;
            _highlightColorMuted = schemeCopy._highlightColorMuted;
            _highlightColorChange = schemeCopy._highlightColorChange;
            _textColorMuted = schemeCopy._textColorMuted;
            _multilineTextColor = schemeCopy._multilineTextColor;
            _viewHeaderColor = schemeCopy._viewHeaderColor;
        }

        /// <summary>
        /// Needs Application.Current, because each lookup is made on it. Each call passes a
        /// resource key and the color to use as its default, for example Yellow for the Highlight
        /// key.
        /// </summary>
        public static GridSchemeHighlight CreateSchema()
        {
            return new()
            {
                _highlightColor = Application.Current.GetTypedResource<Color>("DataApp.Colors.Text.Highlight", Colors.Yellow),
                _highlightColorMuted = Application.Current.GetTypedResource<Color>("DataApp.Colors.Text.Highlight.Muted", Colors.LightYellow),
                _highlightColorChange = Application.Current.GetTypedResource<Color>("DataApp.Colors.Text.Highlight.Change", Colors.GreenYellow),

                _textColorMuted = Application.Current.GetTypedResource<Color>("DataApp.Colors.Text.Muted", Colors.DarkGray),
                _multilineTextColor = Application.Current.GetTypedResource<Color>("DataApp.Colors.Text.Multiline", Colors.Blue),
                _viewHeaderColor = Application.Current.GetTypedResource<Color>("DataApp.Colors.Text.View", Colors.SandyBrown)
            };
        }

        private Color _highlightColor;
        /// <summary>
        /// color of cell when it is selected
        /// </summary>
        public Color HighlightColor
        {
            get { return _highlightColor; }
            set { _highlightColor = value; }
        }
        private Color _highlightColorMuted;
        /// <summary>
        /// color of cell when it is selected but window not active
        /// </summary>
        public Color HighlightColorMuted
        {
            get { return _highlightColorMuted; }
            set { _highlightColorMuted = value; }
        }
        
        /// <summary>
        /// Filled from the Highlight.Change resource key, with GreenYellow supplied as the default.
        /// </summary>
        private Color _highlightColorChange;
        public Color HighlightColorChange
        {
            get { return _highlightColorChange; }
            set { _highlightColorChange = value; }
        }
        
        /// <summary>
        /// color of text when not selected
        /// </summary>
        private Color _textColorMuted;
        public Color TextColorMuted
        {
            get { return _textColorMuted; }
            set { _textColorMuted = value; }
        }

        /// <summary>
        /// color of text when cell has multiple lines
        /// </summary>
        private Color _multilineTextColor;
        public Color MultilineTextColor
        {
            get { return _multilineTextColor; }
            set { _multilineTextColor = value; }
        }

        /// <summary>
        /// Filled from the Text.View resource key, with SandyBrown supplied as the default.
        /// </summary>
        private Color _viewHeaderColor;
        public Color ViewHeaderColor
        {
            get { return _viewHeaderColor; }
            set { _viewHeaderColor = value; }
        }
    }
}
