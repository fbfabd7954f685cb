/*
 * Holds a background color and a foreground color derived from it. The constructor and every
 * changed ColorBack recompute ColorFore, and its private setter means no caller can set it
 * directly. The text color is made by turning the background hue by 180 degrees, passing it
 * through InvertLAdjust, then through IncreaseContrast against the background.
 */
using WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Macro;
using ColorInfo = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace DataApp.Shared.WPFGUI.AppearanceManagement.Model
{
    public class ColorPair : WelmeLio.Core.Common.NotificationObject
    {
        private ColorInfo _colorFore;
        private ColorInfo _colorBack = Colors.White;

        public ColorPair() {
            // Computed from the default white so ColorFore is set before any ColorBack assignment.
            CalculateTextColor();
        }
        public ColorInfo ColorBack
        {
            get
            {
                return _colorBack;
            }
            set
            {
                // Only a real change recomputes the text color, which then raises its own
                // notification.
                if (SetAndNotify(ref _colorBack, value))
                    CalculateTextColor();
            }
        }

        public ColorInfo ColorFore
        {
            get
            {
                return _colorFore;
            }
            private set
            {
                SetAndNotify(ref _colorFore, value);
            }
        }

        private void CalculateTextColor()
        {
            ColorFore = ColorHelper.IncreaseContrast(
                                ColorHelper.InvertLAdjust(
                                    ColorHelper.ShiftHue(_colorBack, 180.0)),
                                _colorBack);
        }
    }
}
