/*
 * Attached property that lets a FontInfo be bound onto a TextGridControl. The getter reads the
 * grid's current cell font back as a new FontInfo, and the setter and the change callback push a
 * FontInfo onto the grid through the FontInfoHelper extensions. Any other element type is ignored
 * and reads back null.
 */
using System.Windows;
using DataApp.Shared.WPFGUI.AppearanceManagment.Helper;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;

namespace DataApp.Shared.WPFGUI.AppearanceManagment.AttachedProperties
{
	public static class FontPropertiesGridCell
	{
		public static readonly DependencyProperty FontInfoProperty = DependencyProperty.RegisterAttached
			(
				"FontInfo",
				typeof(FontInfo),
				typeof(FontPropertiesGridCell),
				new PropertyMetadata(OnFontInfoChanged)
			);

		public static FontInfo GetFontInfo(DependencyObject dependencyObject)
		{
			if (dependencyObject is TextGridControl control)
				return control.GetControlFont();

			return null;
		}

		/// <summary>
		/// Applies the font straight to the grid without storing a property value, so
		/// OnFontInfoChanged runs only when the value is set through the property system, such as a
		/// binding.
		/// </summary>
		public static void SetFontInfo(DependencyObject dependencyObject, FontInfo value)
		{
			if (dependencyObject is TextGridControl control)
				control.ApplyFont(value);
		}

		private static void OnFontInfoChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			if (dependencyObject is TextGridControl control)
			{
				if (e.NewValue is FontInfo font)
					control.ApplyFont(font);
			}
		}
	}
}
