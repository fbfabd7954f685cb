// Stand-in for the vendor framework WelmeLio.Core.WPFGUI (not available): HSL conversion and colour
// arithmetic used to derive grid and theme colours.
using System;
using System.Windows.Media;

namespace WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Helper
{
    /// <summary>A colour as hue (degrees 0..360), saturation and luminance (0..1).</summary>
    public class HSLColor
    {
        public double Hue { get; set; }

        public double Saturation { get; set; }

        public double Luminance { get; set; }
    }

    public static class TransformColor
    {
        public static HSLColor ColorToHSL(Color color)
        {
            double r = color.R / 255.0, g = color.G / 255.0, b = color.B / 255.0;
            double max = Math.Max(r, Math.Max(g, b)), min = Math.Min(r, Math.Min(g, b));
            double hue = 0, saturation = 0, luminance = (max + min) / 2;
            double delta = max - min;
            if (delta > 0)
            {
                saturation = luminance > 0.5 ? delta / (2 - max - min) : delta / (max + min);
                if (max == r)
                    hue = (g - b) / delta + (g < b ? 6 : 0);
                else if (max == g)
                    hue = (b - r) / delta + 2;
                else
                    hue = (r - g) / delta + 4;
                hue *= 60;
            }
            return new HSLColor { Hue = hue, Saturation = saturation, Luminance = luminance };
        }

        /// <summary>The RGB colour of the HSL value (components clamped to their ranges).</summary>
        public static Color HSLtoColor(HSLColor hsl, byte alpha)
        {
            double h = ((hsl.Hue % 360) + 360) % 360 / 360.0;
            double s = RangeHelper.Trim(hsl.Saturation, 0, 1);
            double l = RangeHelper.Trim(hsl.Luminance, 0, 1);
            double r, g, b;
            if (s == 0)
            {
                r = g = b = l;
            }
            else
            {
                double q = l < 0.5 ? l * (1 + s) : l + s - l * s;
                double p = 2 * l - q;
                r = HueToRgb(p, q, h + 1.0 / 3);
                g = HueToRgb(p, q, h);
                b = HueToRgb(p, q, h - 1.0 / 3);
            }
            return Color.FromArgb(alpha, ToByte(r), ToByte(g), ToByte(b));
        }

        private static double HueToRgb(double p, double q, double t)
        {
            if (t < 0) t += 1;
            if (t > 1) t -= 1;
            if (t < 1.0 / 6) return p + (q - p) * 6 * t;
            if (t < 1.0 / 2) return q;
            if (t < 2.0 / 3) return p + (q - p) * (2.0 / 3 - t) * 6;
            return p;
        }

        private static byte ToByte(double value) => (byte)Math.Round(RangeHelper.Trim(value, 0, 1) * 255);
    }

    public static class RangeHelper
    {
        public static double Trim(double value, double min, double max) => Math.Min(max, Math.Max(min, value));
    }
}

namespace WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Macro
{
    using WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Helper;

    public static class ColorHelper
    {
        /// <summary>The angle brought into 0..360 degrees.</summary>
        public static double AngleFix(double angle) => ((angle % 360) + 360) % 360;

        /// <summary>Perceived brightness, 0 (black) to 255 (white).</summary>
        public static double BrightnessColor(Color color)
            => Math.Sqrt(0.299 * color.R * color.R + 0.587 * color.G * color.G + 0.114 * color.B * color.B);

        public static Color ShiftHue(Color color, double degrees)
        {
            var hsl = TransformColor.ColorToHSL(color);
            hsl.Hue = AngleFix(hsl.Hue + degrees);
            return TransformColor.HSLtoColor(hsl, color.A);
        }

        /// <summary>The colour with its luminance mirrored (light becomes dark).</summary>
        public static Color InvertLAdjust(Color color)
        {
            var hsl = TransformColor.ColorToHSL(color);
            hsl.Luminance = 1.0 - hsl.Luminance;
            return TransformColor.HSLtoColor(hsl, color.A);
        }

        /// <summary>
        /// The foreground moved away from the background's brightness until the two differ by at
        /// least half the brightness range.
        /// </summary>
        public static Color IncreaseContrast(Color fore, Color back)
        {
            var hsl = TransformColor.ColorToHSL(fore);
            bool backDark = BrightnessColor(back) < 128.0;
            for (int step = 0; step < 20 && Math.Abs(BrightnessColor(TransformColor.HSLtoColor(hsl, fore.A)) - BrightnessColor(back)) < 128.0; step++)
                hsl.Luminance = RangeHelper.Trim(hsl.Luminance + (backDark ? 0.05 : -0.05), 0, 1);
            return TransformColor.HSLtoColor(hsl, fore.A);
        }
    }
}

namespace WelmeLio.Core.WPFGUI.Theming.ColorScheme.Macro
{
    public static class ColorHelper
    {
        public static Color ShiftHue(Color color, double degrees)
            => WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Macro.ColorHelper.ShiftHue(color, degrees);
    }
}
