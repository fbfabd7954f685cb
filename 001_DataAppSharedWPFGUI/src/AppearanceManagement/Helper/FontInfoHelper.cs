/*
 * Converts between a FontInfo, whose size is in points, and a TextGridControl's cell font, whose
 * size is in pixels. The conversion uses a fixed 96 DPI scaled by the system message font size.
 * ApplyFont and GetControlFont apply opposite conversions, so reading back an applied font gives
 * the same size.
 */
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using System.Windows;

namespace DataApp.Shared.WPFGUI.AppearanceManagement.Helper
{
    internal static class FontInfoHelper
    {
        public static void ApplyFont(this TextGridControl control, FontInfo font)
        {
            control.CellFontFamily = font.Family;

            // Example: 12 pt becomes 12*96/72 = 16 px. With a 12 pt message font the scale is 1,
            // so 16 px is set.
            control.CellFontSize = PointsToPixels(font.Size, 96) * FontScale();
            control.CellFontStyle = font.Style;
            control.CellFontWeight = font.Weight;
        }

        public static FontInfo GetControlFont(this TextGridControl control)
        {
            // The initializer replaces the family passed to the constructor with the control's own
            // family.
            return new FontInfo("Calibri")
            {
                Family = control.CellFontFamily,
                Size = PixelsToPoints(control.CellFontSize, 96) / FontScale(),
                Style = control.CellFontStyle,
                Weight = control.CellFontWeight
            };
        }

        public static double PointsToPixels(double points, double dpiY)
        {
            return points * dpiY / 72;
        }

        public static double PixelsToPoints(double pixels, double dpiY)
        {
            return pixels * 72.0 / dpiY;
        }

        /// <summary>
        /// Ratio of the system message font size to 12. For example, 15/12 gives 1.25, so grid text
        /// grows with a larger system font.
        /// </summary>
        private static double FontScale()
        {
            return SystemFonts.MessageFontSize / 12;
        }
    }
}
