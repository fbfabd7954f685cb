/*
 * Derives a set of grid cell colors and a grid line color from one background color. It works in
 * HSL: luminance steps are spread over a range set by GridContrast, and the selection and frozen
 * cells get their hue turned by separate offsets. Each setter stores its value and, only on a
 * change, recomputes every color and then calls FireColorsChanged. The results are written into
 * five ColorPair objects that live as long as the calculator, plus one plain ColorGridLine value.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Model;
using WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Helper;
using WelmeLio.Core.WPFGUI.Visuals.ColorScheme.Macro;
using ColorInfo = System.Windows.Media.Color;
using Colors = System.Windows.Media.Colors;

namespace DataApp.Shared.WPFGUI.AppearanceManagement
{
    public class ColorCalculator : WelmeLio.Core.Common.NotificationObject
    {
        private ColorInfo _colorBack = Colors.White;
        private double _selectionOffset = 145.0;
        /// <summary>
        /// By default the frozen offset is the selection offset negated, so the two tints turn the
        /// hue 145 degrees in opposite directions.
        /// </summary>
        private double _frozenOffset = 0 - 145.0;
        private double _gridContrast = 1.0;
        /// <summary>
        /// These pairs are created once and never replaced; recalculation only assigns their
        /// ColorBack, so anything holding or bound to a pair sees updates through that pair's own
        /// notifications.
        /// </summary>
        private readonly ColorPair _colorCellNormal = new ColorPair();
        private readonly ColorPair _colorCellHeader = new ColorPair();
        private readonly ColorPair _colorCellSelected = new ColorPair();
        private readonly ColorPair _colorCellCurrent = new ColorPair();
        private readonly ColorPair _colorCellFrozen = new ColorPair();
        /// <summary>
        /// A plain color value rather than a pair, so its change only reaches listeners through the
        /// ColorGridLine notification in FireColorsChanged.
        /// </summary>
        private ColorInfo _colorGridLine = Colors.Black;

        public ColorCalculator()
        {
            // Computing here means the pairs and grid line hold derived colors before any setter
            // runs.
            RecalculateColors();
        }

        public ColorInfo ColorBack
        {
            get
            {
                return _colorBack;
            }
            set
            {
                // Setting the same color again makes SetAndNotify report no change, so nothing is
                // recomputed or raised.
                if (SetAndNotify(ref _colorBack, value))
                {
                    RecalculateColors();
                    FireColorsChanged();
                }
            }
        }

        public double SelectionOffset
        {
            get
            {
                return _selectionOffset;
            }
            set
            {
                // Passed through RangeHelper.Trim with bounds -180 and 180 before storing, so the
                // stored offset is what the hue math uses.
                value = RangeHelper.Trim(value, -180.0, 180.0);
                if (SetAndNotify(ref _selectionOffset, value))
                {
                    RecalculateColors();
                    FireColorsChanged();
                }
            }
        }

        public double FrozenOffset
        {
            get
            {
                return _frozenOffset;
            }
            set
            {
                value = RangeHelper.Trim(value, -180.0, 180.0);
                if (SetAndNotify(ref _frozenOffset, value))
                {
                    RecalculateColors();
                    FireColorsChanged();
                }
            }
        }

        public double GridContrast
        {
            get
            {
                return _gridContrast;
            }
            set
            {
                // Bounds 0 and 1 here map through ScaleRange to a luminance range of 0.65 up to
                // 1.0.
                value = RangeHelper.Trim(value, 0.0, 1.0);
                if (SetAndNotify(ref _gridContrast, value))
                {
                    RecalculateColors();
                    FireColorsChanged();
                }
            }
        }

        public ColorPair ColorCellNormal => _colorCellNormal;
        public ColorPair ColorCellHeader => _colorCellHeader;
        public ColorPair ColorCellSelected => _colorCellSelected;
        public ColorPair ColorCellCurrent => _colorCellCurrent;
        public ColorPair ColorCellFrozen => _colorCellFrozen;
        public ColorInfo ColorGridLine => _colorGridLine;

        // Bindings do not notify about propety changes after it was intially set
        // Under such conditions, applying changed at grid is forced
        public void FireColorsChanged()
        {
            // Only the grid line name is raised; the cell colors notify through their ColorPair
            // objects as each ColorBack is assigned.
            RaisePropertyChanged("ColorGridLine");
        }

        private void RecalculateColors()
        {
            // A single HSL value is mutated step by step, so the order of the blocks below
            // matters. Backgrounds with BrightnessColor under 100 use the inverted path, where
            // luminance steps downward from start instead of upward.
            var hslBack = TransformColor.ColorToHSL(_colorBack);
            var forceInvert = (ColorHelper.BrightnessColor(_colorBack) < 100.0);
            var hueRealBack = hslBack.Hue;
            var scaledRange = ScaleRange(_gridContrast);
            var start = ScaleStart(hslBack.Luminance, scaledRange, forceInvert);

            hslBack.Luminance = start + ScaleSpread(1.0, scaledRange, forceInvert);
            _colorCellNormal.ColorBack = TransformColor.HSLtoColor(hslBack, 255);

            hslBack.Luminance = start + ScaleSpread(0.9, scaledRange, forceInvert);
            _colorCellHeader.ColorBack = TransformColor.HSLtoColor(hslBack, 255);

            hslBack.Luminance = start + ScaleSpread(0.4, scaledRange, forceInvert);
            _colorGridLine = TransformColor.HSLtoColor(hslBack, 255);

            // As soon as offsets at 180° or -180° should produce same result,
            // reducing and non-reducing of saturations prohibited
            hslBack.Saturation = System.Math.Max(hslBack.Saturation, 0.15);
            // Min runs after Max, so the upper bound wins: with range 0.65 saturation is capped at
            // 0.5 even when it was below 0.15. Normal, header and grid line were already computed
            // and keep the original saturation.
            hslBack.Saturation = System.Math.Min(hslBack.Saturation, scaledRange - 0.15);

            hslBack.Luminance = start + ScaleSpread(0.3, scaledRange, forceInvert);
            // hueRealBack was saved before any mutation, so both offsets turn from the real
            // background hue.
            hslBack.Hue = ColorHelper.AngleFix(hueRealBack + _selectionOffset);
            _colorCellSelected.ColorBack = TransformColor.HSLtoColor(hslBack, 255);

            // No hue is assigned here, so the current cell keeps the selection hue and differs
            // only in luminance.
            hslBack.Luminance = start + ScaleSpread(0.2, scaledRange, forceInvert);
            _colorCellCurrent.ColorBack = TransformColor.HSLtoColor(hslBack, 255);

            hslBack.Luminance = start + ScaleSpread(0.8, scaledRange, forceInvert);
            hslBack.Hue = ColorHelper.AngleFix(hueRealBack + _frozenOffset);
            _colorCellFrozen.ColorBack = TransformColor.HSLtoColor(hslBack, 255);
        }

        /// <summary>
        /// Contrast 0 gives 0.65, contrast 0.5 gives 0.825, contrast 1 gives 1.0.
        /// </summary>
        private double ScaleRange(double contrast)
        {
            var minWidth = 0.65;
            return minWidth + (1.0 - minWidth) * contrast;
        }

        /// <summary>
        /// Start is placed one range below the luminance, or above it when inverted, and clipped to
        /// 0 to 1. When clipping happens, the steps no longer reach back to the original luminance:
        /// luminance 0.5 at range 1 gives start 0 and a normal cell at 1.0.
        /// </summary>
        private double ScaleStart(double luminance, double range, bool invert)
        {
            if (invert)
                return System.Math.Min(1.0, luminance + range);
            return System.Math.Max(0.0, luminance - range);
        }

        /// <summary>
        /// Spread is value times range, negated when inverted; for example, 0.9 at range 0.825
        /// gives 0.7425.
        /// </summary>
        private double ScaleSpread(double value, double scale, bool invert)
        {
            var res = value * scale;
            if (invert)
                return -res;
            return res;
        }
    }
}
