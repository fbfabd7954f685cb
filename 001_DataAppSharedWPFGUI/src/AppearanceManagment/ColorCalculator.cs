/*
 * Derives a whole grid palette from one background color. Every input setter (ColorBack, the two
 * hue offsets, GridContrast) clamps its value, stores it, recomputes all colors in
 * RecalculateColors and raises ColorGridLine. The five ColorPair objects are created once and
 * updated in place, so consumers holding them get their own ColorBack and ColorFore notifications.
 * Colors are placed by stepping HSL luminance away from the background by fractions of a
 * contrast-dependent range, in the opposite direction for dark backgrounds.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Media;
using DataApp.Shared.WPFGUI.AppearanceManagment.Model;
using WelmeLio.Core.Common;
using WelmeLio.Core.WPFGUI.ColorScheme.Helper;
using WelmeLio.Core.WPFGUI.ColorScheme.Macro;

namespace DataApp.Shared.WPFGUI.AppearanceManagment
{
	public class ColorCalculator : NotificationObject
	{
		#region Fields

		private readonly ColorPair _colorCellNormal = new ColorPair();
		private readonly ColorPair _colorCellHeader = new ColorPair();
		private readonly ColorPair _colorCellSelected = new ColorPair();
		private readonly ColorPair _colorCellCurrent = new ColorPair();
		private readonly ColorPair _colorCellFrozen = new ColorPair();

		private Color _colorBack = Colors.White;
		private Color _colorGridLine = Colors.Black;

		/// <summary>
		/// Hue turns in degrees for selected and frozen cells, clamped by their setters to
		/// -180..+180.
		/// </summary>
		private double _selectionOffset = 145d;
		private double _frozenOffset = -145d;
		/// <summary>
		/// 0..1; widens the luminance range from 0.65 at 0 to 1.0 at 1.
		/// </summary>
		private double _gridContrast = 1;

		#endregion

		public ColorCalculator()
		{
			// Fills the pairs and grid line for the default white background, without raising
			// ColorGridLine.
			RecalculateColors();
		}

		#region Properties

		public Color ColorBack
		{
			get { return _colorBack; }
			set
			{
				// Recalculates and notifies only when SetAndNotify reports a change, so assigning
				// the same color does no work.
				if (SetAndNotify(ref _colorBack, value, "ColorBack"))
				{
					RecalculateColors();
					FireColorsChanged();
				}
			}
		}

		public double SelectionOffset
		{
			get { return _selectionOffset; }
			set
			{
				value = RangeHelper.Trim(value, -180.0, +180.0);
				if (SetAndNotify(ref _selectionOffset, value, "SelectionOffset"))
				{
					RecalculateColors();
					FireColorsChanged();
				}
			}
		}

		public double FrozenOffset
		{
			get { return _frozenOffset; }
			set
			{
				value = RangeHelper.Trim(value, -180.0, +180.0);
				if (SetAndNotify(ref _frozenOffset, value, "FrozenOffset"))
				{
					RecalculateColors();
					FireColorsChanged();
				}
			}
		}

		public double GridContrast
		{
			get { return _gridContrast; }
			set
			{
				value = RangeHelper.Trim(value, 0, 1);
				if (SetAndNotify(ref _gridContrast, value, "GridContrast"))
				{
					RecalculateColors();
					FireColorsChanged();
				}
			}
		}

		public ColorPair ColorCellNormal
		{
			get { return _colorCellNormal; }
		}

		public ColorPair ColorCellHeader
		{
			get { return _colorCellHeader; }
		}

		public ColorPair ColorCellSelected
		{
			get { return _colorCellSelected; }
		}

		public ColorPair ColorCellCurrent
		{
			get { return _colorCellCurrent; }
		}

		public ColorPair ColorCellFrozen
		{
			get { return _colorCellFrozen; }
		}

		public Color ColorGridLine
		{
			get { return _colorGridLine; }
		}

		#endregion


		/// <summary>
		/// Only the grid line needs raising here; the ColorPair objects raise their own changes
		/// when RecalculateColors assigns their ColorBack.
		/// </summary>
		public void FireColorsChanged()
		{
			RaisePropertyChanged("ColorGridLine");
		}


		private void RecalculateColors()
		{
			var hslBack = TransformColor.ColorToHSL(_colorBack);

			// Is it dark?  If so, invert the stacking nature of the colors
			bool bolDark = (_colorBack.BrightnessColor() < 100.0);

			double nativeHue = hslBack.Hue;

			// Stack the different color values up and down to create a more pleasing spread 
			//  This is something that is hard to do with artistic merit
			double range = ScaleRange(_gridContrast);
			double start = ScaleStart(hslBack.Luminance, range, bolDark);

			// Text
			hslBack.Luminance = start + ScaleSpread(1.0, range, bolDark);
			_colorCellNormal.ColorBack = TransformColor.HSLtoColor(hslBack);

			// Headers
			hslBack.Luminance = start + ScaleSpread(0.9, range, bolDark);
			_colorCellHeader.ColorBack = TransformColor.HSLtoColor(hslBack);

			// Grid Lines
			hslBack.Luminance = start + ScaleSpread(0.4, range, bolDark);
			_colorGridLine = TransformColor.HSLtoColor(hslBack);

			// The saturation bounds are set after the grid line, so they affect only selected,
			// current and frozen cells; since range is at least 0.65, the upper bound range - 0.15
			// is at least 0.5 and never below the 0.15 floor.
			hslBack.Saturation = Math.Max(hslBack.Saturation, 0.15);
			hslBack.Saturation = Math.Min(hslBack.Saturation, range - 0.15);

			// Selected
			hslBack.Luminance = start + ScaleSpread(0.3, range, bolDark);
			// Current cells reuse this hue too, because Hue is not reset before the next step;
			// frozen cells then replace it with their own offset.
			hslBack.Hue = ColorHelper.AngleFix(nativeHue + _selectionOffset);
			_colorCellSelected.ColorBack = TransformColor.HSLtoColor(hslBack);

			// Current
			hslBack.Luminance = start + ScaleSpread(0.2, range, bolDark);
			_colorCellCurrent.ColorBack = TransformColor.HSLtoColor(hslBack);

			// Frozen
			hslBack.Luminance = start + ScaleSpread(0.8, range, bolDark);
			hslBack.Hue = ColorHelper.AngleFix(nativeHue + _frozenOffset);
			_colorCellFrozen.ColorBack = TransformColor.HSLtoColor(hslBack);
		}

		#region Scaling and Range Functions

		/// <summary>
		/// Linear from 0.65 to 1.0, e.g. contrast 0.5 gives 0.65 + 0.35 * 0.5 = 0.825.
		/// </summary>
		private double ScaleRange(double contrast)
		{
			double minRange = 0.65;
			return minRange + (1.0 - minRange) * contrast;
		}

		/// <summary>
		/// Light background, luminance 0.9, range 0.65: start is 0.25, and a spread of 1.0 lands at
		/// 0.9 again; with range 1.0 start clamps to 0 and normal cells go to 1.0. Dark background,
		/// luminance 0.1, range 0.65: start is 0.75 and normal cells land back at 0.1.
		/// </summary>
		private double ScaleStart(double luminance, double range, bool invert)
		{
			if (invert)
				return Math.Min(1.0, luminance + range);

			return Math.Max(0.0, luminance - range);
		}

		/// <summary>
		/// Returns the step from start; inverted (dark) backgrounds step downward, so the 0.2..1.0
		/// fractions stack in mirrored order.
		/// </summary>
		private double ScaleSpread(double value, double scale, bool invert)
		{
			double scaleColor = value * scale;

			if (invert)
				return scaleColor * -1.0;

			return scaleColor;
		}

		#endregion
	}
}
