/*
 * Builds a GridScheme from a ColorCalculator's current colors. Normal, header and frozen cells
 * each take their own ColorPair for font and background, while all three share the selected font
 * and background and the current-cell background. Colors are copied as values at call time, so
 * after the calculator changes a new CreateScheme call is needed to pick up the new palette.
 */
using System.Windows.Media;
using DataApp.Shared.WPFGUI.AppearanceManagment;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme;

namespace DataApp.Shared.WPFGUI.AppearanceManagment.Helper
{
	public static class SchemaFactory
	{
		public static GridScheme CreateScheme(ColorCalculator colorCalculator)
		{
			GridScheme schema = new GridScheme();
			
			schema.GridCell = CreateGridCellDefault(colorCalculator);
			schema.HeaderCell = CreateHeaderCellDefault(colorCalculator);
			schema.FrozenCell = CreateFrozenCellDefault(colorCalculator);

			schema.GridLineColor = colorCalculator.ColorGridLine;
			// Hover and mouse-blend colors are fixed and do not follow the calculator's
			// background.
			schema.ActiveRegionHoverFillColor = Color.FromRgb(212, 230, 241);
			schema.ActiveRegionHoverFillColorSelected = Color.FromRgb(14, 43, 63);
			schema.MouseHoverBlendColor = Color.FromRgb(235, 235, 255);
			// Four-entry cycle of row blend colors, fixed like the hover colors above.
			schema.AlternateRowBlendColors = new[]
			{
				Colors.White,
				Color.FromRgb(216, 216, 255),
				Colors.White,
				Color.FromRgb(229, 229, 255)
			};
			
			return schema;
		}
		
		/// <summary>
		/// No current-cell font color is set; only its background comes from the calculator, and
		/// the same holds for the header and frozen schemes below.
		/// </summary>
		private static CellScheme CreateGridCellDefault(ColorCalculator colorCalculator)
		{
			return new CellScheme
			{
				FontColor = colorCalculator.ColorCellNormal.ColorFore,
				BackgroundColor = colorCalculator.ColorCellNormal.ColorBack,
				FontColorSelected = colorCalculator.ColorCellSelected.ColorFore,
				BackgroundColorSelected = colorCalculator.ColorCellSelected.ColorBack,
				BackgroundColorCurrent = colorCalculator.ColorCellCurrent.ColorBack
			};
		}
		
		private static CellScheme CreateHeaderCellDefault(ColorCalculator colorCalculator)
		{
			return new CellScheme
			{
				FontColor = colorCalculator.ColorCellHeader.ColorFore,
				BackgroundColor = colorCalculator.ColorCellHeader.ColorBack,
				FontColorSelected = colorCalculator.ColorCellSelected.ColorFore,
				BackgroundColorSelected = colorCalculator.ColorCellSelected.ColorBack,
				BackgroundColorCurrent = colorCalculator.ColorCellCurrent.ColorBack
			};
		}

		private static CellScheme CreateFrozenCellDefault(ColorCalculator colorCalculator)
		{
			return new CellScheme
			{
				FontColor = colorCalculator.ColorCellFrozen.ColorFore,
				BackgroundColor = colorCalculator.ColorCellFrozen.ColorBack,
				FontColorSelected = colorCalculator.ColorCellSelected.ColorFore,
				BackgroundColorSelected = colorCalculator.ColorCellSelected.ColorBack,
				BackgroundColorCurrent = colorCalculator.ColorCellCurrent.ColorBack
			};
		}
	}
}
