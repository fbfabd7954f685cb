/*
 * Multi-value converter that picks a drawing for an export configuration by its runtime type, from
 * a static type-to-resource-key table built once in the static constructor. The binding must
 * supply exactly two values: an element to search resources from, and the configuration.
 */
using System;
using System.Windows.Data;
using System.Windows.Media;
using DataApp.Shared.Engine.ExchangeEdit.Configuration;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using WelmeLio.Core.MVVM.Mapper;
using System.Windows;

namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText.Converters
{
    [ValueConversion(typeof(IConfiguration), typeof(ImageSource))]
    public class ConfigToImageConverter : IMultiValueConverter
    {
        /// <summary>
        /// Keys are looked up in the element's resource scope, so each of these resource names must
        /// exist there or FindResource throws.
        /// </summary>
        private static readonly TypeToValueMapper<string> s_typeToImage = new TypeToValueMapper<string>();

        static ConfigToImageConverter()
        {
            s_typeToImage.Add<ConfigurationCSV>("document-format-csv-arrow-left-filled-large");
            s_typeToImage.Add<ConfigurationJSON>("document-type-code-2-arrow-left-filled-large");
            s_typeToImage.Add<ConfigurationXML>("document-type-code-1-arrow-left-filled-large");
            s_typeToImage.Add<ConfigurationHTML>("document-type-html-arrow-left-filled-large");
            s_typeToImage.Add<ConfigurationToken>("document-type-help-arrow-left-filled-large");
            s_typeToImage.Add<ConfigurationFixedWidth>("document-type-raster-arrow-left-filled-large");
            s_typeToImage.Add<ConfigurationSQL>("document-sql-arrow-left-filled-large");
        }

        public object Convert(object[] values, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            if (values.Length != 2)
            {
                return null;
            }

            var view = values[0] as FrameworkElement;

            // Types with no entry, such as ConfigurationMarkdown, or a non-configuration value,
            // are handed the small CSV key as the fallback.
            var resourceKey = s_typeToImage.Resolve(values[1] as IConfiguration, "document-format-csv-arrow-left-filled-small");

            // A null element yields null rather than an image.
            return view?.FindResource(resourceKey) as DrawingImage;
        }

        public object[] ConvertBack(object values, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
