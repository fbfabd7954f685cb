/*
 * WPF value converter that maps a PanelHighLight value to a background brush, using panel colours
 * looked up from application resources once, when the converter is created; conversion back is not
 * supported.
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
    public class HighLightToBrushConverter : IValueConverter
    {
        private readonly Color? _colorHighlight;
        private readonly Color? _colorReference;
        private readonly Color? _colorCurrent;

        public HighLightToBrushConverter()
        {
            // FindResource throws if a key is missing; a resource that is not a Color becomes null
            // through the as-cast, and GetValueOrDefault later turns that into the default Color.
            _colorHighlight = Application.Current.FindResource("DataGear.Colors.Panel.Highlight") as Color?;
            _colorReference = Application.Current.FindResource("DataGear.Colors.Panel.Reference") as Color?;
            _colorCurrent = Application.Current.FindResource("DataGear.Colors.Panel.Current") as Color?;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            SolidColorBrush brushReturn = null;
            // Any other input type returns a null brush.
            if (value is PanelHighLight)
            {
                PanelHighLight highlight = (PanelHighLight)value;
                switch (highlight)
                {
                    case PanelHighLight.None:
                        brushReturn = new SolidColorBrush(Colors.Transparent);
                        break;

                    // Only the exact Reference value lands here; Reference combined with other
                    // flags falls to the default branch.
                    case PanelHighLight.Reference:
                        brushReturn = new SolidColorBrush(_colorReference.GetValueOrDefault());
                        break;

                    default:
                        // Current takes precedence: any combination containing Current gets the
                        // current colour, and every other value gets the highlight colour.
                        if (highlight.HasFlag(PanelHighLight.Current))
                        {
                            brushReturn = new SolidColorBrush(_colorCurrent.GetValueOrDefault());
                        } 
                        else
                        {
                            brushReturn = new SolidColorBrush(_colorHighlight.GetValueOrDefault());
                        }

                        break;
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
