// Stand-in for the vendor framework WelmeLio.Core.WPFGUI.TextEditor (not available): the colour
// scheme of the text grid and the factory that derives one from theme colours.
using System.Windows.Media;
using WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Helper;
using WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Macro;

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme
{
    public class CellScheme
    {
        public Color FontColor { get; set; } = Colors.Black;

        public Color BackgroundColor { get; set; } = Colors.White;

        public Color BackgroundColorSelected { get; set; } = Colors.LightSteelBlue;

        public Color BackgroundColorCurrent { get; set; } = Colors.SteelBlue;
    }

    public class GridScheme
    {
        public CellScheme GridCell { get; set; } = new CellScheme();

        public CellScheme HeaderCell { get; set; } = new CellScheme();

        public Color GridLineColor { get; set; } = Colors.LightGray;

        public Color ActiveRegionHoverFillColor { get; set; }

        public Color ActiveRegionHoverFillColorSelected { get; set; }

        public Color MouseHoverBlendColor { get; set; }

        public Color FrozenBlendColor { get; set; }

        public Color[] AlternateRowColors { get; set; }
    }
}

namespace WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Support.ColorScheme.Macro
{
    /// <summary>Builds a grid scheme from a background, foreground and accent colour.</summary>
    public class SchemaFactory
    {
        public bool DarkMode { get; set; }

        public Color ColorBack { get; set; } = Colors.White;

        public Color ColorFore { get; set; } = Colors.Black;

        public Color ColorAccent { get; set; } = Colors.SteelBlue;

        public Color ColorTypeHint { get; set; } = Colors.Gray;

        public static GridScheme CreateDefaultLight() => new SchemaFactory().CreateScheme();

        public static GridScheme CreateDefaultDark()
            => new SchemaFactory { DarkMode = true, ColorBack = Color.FromRgb(0x20, 0x20, 0x20), ColorFore = Colors.White }.CreateScheme();

        /// <summary>
        /// Cells take the background and foreground; headers, grid lines and hover colours are the
        /// background moved towards the foreground; selection and current cell come from the accent.
        /// </summary>
        public GridScheme CreateScheme()
        {
            Color Shade(double amount) => Blend(ColorBack, ColorFore, amount);
            return new GridScheme
            {
                GridCell = new CellScheme
                {
                    FontColor = ColorFore,
                    BackgroundColor = ColorBack,
                    BackgroundColorSelected = Blend(ColorBack, ColorAccent, 0.35),
                    BackgroundColorCurrent = Blend(ColorBack, ColorAccent, 0.6)
                },
                HeaderCell = new CellScheme
                {
                    FontColor = ColorFore,
                    BackgroundColor = Shade(0.1),
                    BackgroundColorSelected = Blend(Shade(0.1), ColorAccent, 0.35),
                    BackgroundColorCurrent = Blend(Shade(0.1), ColorAccent, 0.6)
                },
                GridLineColor = Shade(0.25),
                ActiveRegionHoverFillColor = Blend(ColorBack, ColorAccent, 0.15),
                ActiveRegionHoverFillColorSelected = Blend(ColorBack, ColorAccent, 0.75),
                MouseHoverBlendColor = Shade(0.08),
                FrozenBlendColor = Blend(ColorBack, ColorTypeHint, 0.15),
                AlternateRowColors = new[] { ColorBack, Shade(0.05) }
            };
        }

        private static Color Blend(Color from, Color to, double amount)
        {
            amount = RangeHelper.Trim(amount, 0, 1);
            byte Mix(byte a, byte b) => (byte)(a + (b - a) * amount);
            return Color.FromRgb(Mix(from.R, to.R), Mix(from.G, to.G), Mix(from.B, to.B));
        }
    }
}
