/*
 * Builds a grid color scheme from the calculator's current colors. Body and header cells share the
 * selection and current backgrounds and differ only in which pair supplies the normal font and
 * background. Hover, frozen blend and alternating row colors are fixed literals that do not follow
 * the calculator. Each call creates a new scheme holding copied color values, so later calculator
 * changes need another call to take effect.
 */
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme;
using CellScheme = WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme.CellScheme;
using ColorInfo = System.Windows.Media.Color;

namespace DataApp.Shared.WPFGUI.AppearanceManagement.Helper
{
    public static class ThemeSchemaFactory
    {
        public static GridScheme CreateScheme(ColorCalculator colorCalculator)
        {
            var gridScheme = new GridScheme();
            gridScheme.GridCell = CreateGridCellDefault(colorCalculator);
            gridScheme.HeaderCell = CreateHeaderCellDefault(colorCalculator);
            gridScheme.GridLineColor = colorCalculator.ColorGridLine;
            gridScheme.ActiveRegionHoverFillColor = ColorInfo.FromRgb(0xD4, 0xE6, 0xF1);
            gridScheme.ActiveRegionHoverFillColorSelected = ColorInfo.FromRgb(0x0E, 0x2B, 0x3F);
            gridScheme.MouseHoverBlendColor = ColorInfo.FromRgb(0xEB, 0xEB, 0xFF);
            gridScheme.FrozenBlendColor = ColorInfo.FromRgb(0xEB, 0xEB, 0xFF);
            // Four entries alternate white with two different tints.
            gridScheme.AlternateRowColors = new ColorInfo[] {
                System.Windows.Media.Colors.White,
                ColorInfo.FromRgb(0xD8, 0xD8, 0xFF),
                System.Windows.Media.Colors.White,
                ColorInfo.FromRgb(0xE5, 0xE5, 0xFF),
            };
            return gridScheme;
        }

        private static CellScheme CreateGridCellDefault(ColorCalculator colorCalculator)
        {
            var uncapped = new CellScheme();
            uncapped.FontColor = colorCalculator.ColorCellNormal.ColorFore;
            uncapped.BackgroundColor = colorCalculator.ColorCellNormal.ColorBack;
            uncapped.BackgroundColorSelected = colorCalculator.ColorCellSelected.ColorBack;
            uncapped.BackgroundColorCurrent = colorCalculator.ColorCellCurrent.ColorBack;
            return uncapped;
        }

        private static CellScheme CreateHeaderCellDefault(ColorCalculator colorCalculator)
        {
            var uncapped = new CellScheme();
            uncapped.FontColor = colorCalculator.ColorCellHeader.ColorFore;
            uncapped.BackgroundColor = colorCalculator.ColorCellHeader.ColorBack;
            uncapped.BackgroundColorSelected = colorCalculator.ColorCellSelected.ColorBack;
            uncapped.BackgroundColorCurrent = colorCalculator.ColorCellCurrent.ColorBack;
            return uncapped;
        }
    }
}
