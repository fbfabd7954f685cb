/*
 * Converts between FontInfo, sized in points, and a TextGridControl's cell font, sized in pixels,
 * so a font can be applied and read back unchanged.
 */
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;

namespace DataApp.Shared.WPFGUI.AppearanceManagment.Helper
{
	internal static class FontInfoHelper
	{
		public static void ApplyFont(this TextGridControl control, FontInfo font)
		{
			control.CellFontFamily = font.Family;
			control.CellFontSize = PointsToPixels(font.Size);
			control.CellFontStyle = font.Style;
			control.CellFontWeight = font.Weight;
		}

		public static FontInfo GetControlFont(this TextGridControl control)
		{
			return new FontInfo
			{
				Family = control.CellFontFamily,
				Size = PixelsToPoints(control.CellFontSize),
				Style = control.CellFontStyle,
				Weight = control.CellFontWeight,
			};
		}

		/// <summary>
		/// At the default 96 DPI, 12 points give 12 * 96 / 72 = 16 pixels; PixelsToPoints reverses
		/// this.
		/// </summary>
		public static double PointsToPixels(double points, double dpiY = 96)
		{
			return points * dpiY / 72.0;
		}

		public static double PixelsToPoints(double pixels, double dpiY = 96)
		{
			return pixels * 72.0 / dpiY;
		}
	}
}
