/*
 * Holds a background color and a text color derived from it. ColorFore has a private setter and is
 * only set by CalculateTextColor, which runs in the constructor for the white default and again
 * whenever ColorBack changes.
 */
using System.Windows.Media;
using WelmeLio.Core.Common;
using WelmeLio.Core.WPFGUI.ColorScheme.Macro;

namespace DataApp.Shared.WPFGUI.AppearanceManagment.Model
{
	public class ColorPair : NotificationObject
	{
		private Color _colorFore;
		private Color _colorBack = Colors.White;

		public ColorPair()
		{
			CalculateTextColor();
		}

		public Color ColorBack
		{
			get { return _colorBack; }
			set
			{
				if (SetAndNotify(ref _colorBack, value, nameof(ColorBack)))
				{
					CalculateTextColor();
				}
			}
		}

		public Color ColorFore
		{
			get { return _colorFore; }
			private set
			{
				SetAndNotify(ref _colorFore, value, nameof(ColorFore));
			}
		}

		/// <summary>
		/// Turns the hue 180 degrees, inverts lightness, then raises contrast against the
		/// background.
		/// </summary>
		private void CalculateTextColor()
		{
			ColorFore = _colorBack
				.ShiftHue(180d)
				.InvertLAdjust()
				.IncreaseContrast(_colorBack);
		}
	}
}
