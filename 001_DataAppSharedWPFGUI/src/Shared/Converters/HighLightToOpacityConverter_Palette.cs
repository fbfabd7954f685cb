/*
 * Maps a PanelHighLight value to an opacity for palette panels: values with the HighLight flag
 * stay fully opaque and all others are dimmed to 0.75.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Constants;

namespace DataApp.Shared.WPFGUI.Shared.Converters
{
    [ValueConversion(typeof(PanelHighLight), typeof(double))]
    public class HighLightToOpacityConverter_Palette : IValueConverter
    {
        public HighLightToOpacityConverter_Palette()
        {
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Starts at full opacity, so input that is not a PanelHighLight also returns 1.
            double dblOpacity = 1;
            if (value is PanelHighLight)
            {
                PanelHighLight highlight = (PanelHighLight)value;
                // HasFlag tests the bit, so HighLight combined with other flags still counts as
                // highlighted.
                if (highlight.HasFlag(PanelHighLight.HighLight))
                {
                    dblOpacity = 1;
                }
                else
                {
                    dblOpacity = 0.75;    
                }
            }
            return dblOpacity;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
