/*
 * Chooses a background brush for a cleaning rule in WPF bindings. The rule's class selects an
 * application resource key, the brush stored under that key is returned, and transparent is used
 * when no key applies. Converting back is not supported.
 */
using DataApp.Shared.Engine.DataClean.Constant;
using DataApp.Shared.Engine.DataClean.Rules;
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Converters
{
    /// <summary>
    /// ValueConversion only describes the intended source and target types to tools; WPF does not
    /// enforce it.
    /// </summary>
    [ValueConversion(typeof(CleanRule_Base), typeof(Brush))]
    public class DataCleanClassToColorConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            CleanRule_Base rBase = value as CleanRule_Base;

            string sBrushName = string.Empty;
            Brush bRetVal = null;

            // A value that is not a rule gives a null class. That value, RuleClass.None or any
            // class not listed leaves the key empty, so no lookup is made.
            switch (rBase?.RuleClass)
            {
                case RuleClass.SelectorColumn: sBrushName = "DataStream.Cleaner.Brushes.ColumnSelector.Background"; break;
                case RuleClass.SelectorRow: sBrushName = "DataStream.Cleaner.Brushes.RowSelector.Background"; break;
                case RuleClass.OperatorColumn: sBrushName = "DataStream.Cleaner.Brushes.ColumnOperator.Background"; break;
                case RuleClass.OperatorRow: sBrushName = "DataStream.Cleaner.Brushes.RowOperator.Background"; break;
                case RuleClass.OperatorCell: sBrushName = "DataStream.Cleaner.Brushes.CellOperator.Background"; break;
            }

            if (!string.IsNullOrEmpty(sBrushName))
            {
                // FindResource throws if the key is missing. A resource that is not a Brush
                // becomes null here, and then transparent.
                bRetVal = Application.Current.FindResource(sBrushName) as Brush;
            }

            return bRetVal ?? Brushes.Transparent;
        }
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
