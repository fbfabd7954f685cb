/*
 * Exposes a TextGridControl's cell font as an attached FontInfo property, so XAML can set or bind
 * it. Reads build a new FontInfo from the control's current cell font through the helper
 * extensions. Writes and change callbacks push the value back into the control. Any other element
 * type is ignored.
 */
using DataApp.Shared.WPFGUI.AppearanceManagement.Helper;
using WelmeLio.Core.WPFGUI.FontManagment.Model;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;
using System.Windows;

namespace DataApp.Shared.WPFGUI.AppearanceManagement.AttachedProperties
{
    public static class FontPropertiesGridCell
    {
        #region FontInfo (attached property)

        /// <summary>
        /// Returns null for anything that is not a TextGridControl. Otherwise the value is rebuilt
        /// from the control's current cell settings instead of being read from the stored property
        /// value.
        /// </summary>
        public static FontInfo GetFontInfo(DependencyObject dependencyObject)
        {
            if (dependencyObject is TextGridControl control)
            {
                return control.GetControlFont();
            }

            return null;
        }

        /// <summary>
        /// Applies the font directly without storing it as the property value, so OnFontInfoChanged
        /// does not run on this path. The value must not be null, because ApplyFont reads its
        /// members.
        /// </summary>
        public static void SetFontInfo(DependencyObject dependencyObject, FontInfo value)
        {
            if (dependencyObject is TextGridControl control)
            {
                control.ApplyFont(value); 
            }
        }

        public static readonly DependencyProperty FontInfoProperty =
            DependencyProperty.RegisterAttached("FontInfo", typeof(FontInfo), typeof(FontPropertiesGridCell), new PropertyMetadata(OnFontInfoChanged));

        /// <summary>
        /// Runs when the value changes through the dependency system, for example from a binding. A
        /// null new value fails the pattern match and is skipped.
        /// </summary>
        private static void OnFontInfoChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
        {
            if (dependencyObject is TextGridControl control
                && e.NewValue is FontInfo font)
            {               
                control.ApplyFont(font);
            }
        }

        #endregion
    }
}
