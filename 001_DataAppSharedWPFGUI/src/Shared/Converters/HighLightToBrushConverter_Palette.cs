/*
 * Variant brush converter for palette panels that only checks whether the HighLight flag is set: a
 * set flag gives the highlight colour read from application resources at construction, and an
 * unset flag gives a transparent brush.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Constants;

namespace DataApp.Shared.WPFGUI.Shared.Converters
{
    [ValueConversion(typeof(PanelHighLight), typeof(SolidColorBrush))]
    public class HighLightToBrushConverter_Palette : IValueConverter
    {
        private readonly Color? _colorHighlight;
        
        public HighLightToBrushConverter_Palette()
        {
            // A resource that is not a Color yields null here and the default Color when
            // converting.
            _colorHighlight = Application.Current.FindResource("DataGear.Colors.Panel.Highlight") as Color?;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brushReturn = null;
            // Input that is not a PanelHighLight returns null rather than a brush.
            if (value is PanelHighLight)
            {
                PanelHighLight highlight = (PanelHighLight)value;
                if (highlight.HasFlag(PanelHighLight.HighLight))
                {
                    brushReturn = new SolidColorBrush(_colorHighlight.GetValueOrDefault());
                }
                else
                {
                    brushReturn = new SolidColorBrush(Colors.Transparent);
                }
            }
            return brushReturn;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
