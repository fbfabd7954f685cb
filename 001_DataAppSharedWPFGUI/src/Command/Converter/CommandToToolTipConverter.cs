/*
 * Wraps a RoutedUICommand in a new CommandToolTip for a one-way binding.
 */
using System;
using System.Globalization;
using System.Windows.Data;
using System.Windows.Input;
using DataApp.Shared.WPFGUI.Command.Control;

namespace DataApp.Shared.WPFGUI.Command.Converter
{
    /// <summary>
    /// CommandToToolTipConverter is used to convert a RoutedUICommand
    /// to a CommandToolTip showing the command's details.
    /// </summary>
    [ValueConversion(typeof(CommandToolTip), typeof(System.Windows.Media.ImageSource))]
    public class CommandToToolTipConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Each call builds a fresh tooltip. The object initializer goes through the Command
            // setter, so the parts fill once the template is applied.
            if (value is RoutedUICommand commandValue)
                return new CommandToolTip {Command = commandValue};

            // Any other value, null included, yields null.
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // Converting a tooltip back to a command is not supported.
            throw new NotSupportedException();
        }
    }
}
