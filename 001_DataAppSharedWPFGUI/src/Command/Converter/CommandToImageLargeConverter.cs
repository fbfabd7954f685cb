using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Command.Helper;
using DataApp.Shared.WPFGUI.Command.Model;

namespace DataApp.Shared.WPFGUI.Command.Converter
{
    /// <summary>
    /// CommandToImageLargeConverter is used to convert a RoutedUICommandEx's
    /// command to a large image by setting the ValueConversion to be bound at
    /// class declaration
    /// </summary>
    [ValueConversion(typeof(RoutedUICommandEx), typeof(System.Windows.Media.ImageSource))]
    public class CommandToImageLargeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // false selects the large image name; the small converters pass true.
            return FetchIcon(CommandHelper.GetImageName(value as RoutedUICommand, false));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static object FetchIcon(RoutedUICommand command)
        {
            string key = CommandHelper.GetImageName(command, false);
            if (!string.IsNullOrEmpty(key)) return Application.Current.FindResource(key) as System.Windows.Media.DrawingImage;
            return null;
        }

        /// <summary>
        /// The result is cast with as, so a resource that is not a DrawingImage gives null.
        /// Application.Current must exist when this is called.
        /// </summary>
        public static object FetchIcon(string resourceName)
        {
            // This will fail if not found!
            if (!string.IsNullOrEmpty(resourceName)) return Application.Current.FindResource(resourceName) as System.Windows.Media.DrawingImage;
            return null;
        }
    }

    /// <summary>
    /// CommandToImageWrapSmallConverter is used to convert a RoutedUICommandEx's
    /// command to a small image by setting the ValueConversion to be bound at
    /// class declaration
    /// </summary>
    [ValueConversion(typeof(RoutedUICommandEx), typeof(System.Windows.Media.ImageSource))]
    public class CommandToImageWrapSmallConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Returns an Image control rather than an ImageSource, for use inside
            // TextBlock.Inlines.
            return FetchIcon(CommandHelper.GetImageName(value as RoutedUICommand, true));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static object FetchIcon(RoutedUICommand command)
        {
            string key = CommandHelper.GetImageName(command, true);
            if (!string.IsNullOrEmpty(key)) return Application.Current.FindResource(key) as System.Windows.Media.DrawingImage;
            return null;
        }

        public static object FetchIcon(string resourceName)
        {
            // Image is a TextBlock.Inlines element so must as ALWAYS be wrapped around in a valid text DependencyObject.
            if (!string.IsNullOrEmpty(resourceName))
            {
                var drawingImage = Application.Current.FindResource(resourceName) as System.Windows.Media.DrawingImage;
                if (drawingImage != null)
                {
                    // OUCH - Wrap image in Control!
                    return new System.Windows.Controls.Image {Source = drawingImage};
                }
            }

            return null;
        }
    }

    /// <summary>
    /// CommandToImageSmallConverter is used to convert a RoutedUICommandEx's
    /// command to a small image by setting the ValueConversion to be bound at
    /// class declaration
    /// </summary>
    [ValueConversion(typeof(RoutedUICommandEx), typeof(System.Windows.Media.ImageSource))]
    public class CommandToImageSmallConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Same lookup as the wrap converter, but returns the DrawingImage itself.
            return FetchIcon(CommandHelper.GetImageName(value as RoutedUICommand, true));
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        public static object FetchIcon(RoutedUICommand command)
        {
            string key = CommandHelper.GetImageName(command, true);
            if (!string.IsNullOrEmpty(key)) return Application.Current.FindResource(key) as System.Windows.Media.DrawingImage;
            return null;
        }

        public static object FetchIcon(string resourceName)
        {
            if (!string.IsNullOrEmpty(resourceName)) return Application.Current.FindResource(resourceName) as System.Windows.Media.DrawingImage;
            return null;
        }
    }
}
