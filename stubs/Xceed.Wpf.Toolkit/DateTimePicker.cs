// Stand-in for Extended.Wpf.Toolkit (not served here): a date-time picker with its display format.
using System;
using System.Windows;
using System.Windows.Controls;

namespace Xceed.Wpf.Toolkit
{
    public enum DateTimeFormat
    {
        FullDateTime,
        LongDate,
        LongTime,
        MonthDay,
        RFC1123,
        ShortDate,
        ShortTime,
        SortableDateTime,
        UniversalSortableDateTime,
        YearMonth,
        Custom
    }

    /// <summary>
    /// A plain picker: a TextBox that shows <see cref="Value"/> in <see cref="Format"/>; typed text
    /// becomes the value when the box loses focus.
    /// </summary>
    public class DateTimePicker : TextBox
    {
        public static readonly DependencyProperty ValueProperty = DependencyProperty.Register(
            nameof(Value), typeof(DateTime?), typeof(DateTimePicker),
            new FrameworkPropertyMetadata(null, FrameworkPropertyMetadataOptions.BindsTwoWayByDefault, (d, e) => ((DateTimePicker)d).ShowValue()));

        public static readonly DependencyProperty FormatProperty = DependencyProperty.Register(
            nameof(Format), typeof(DateTimeFormat), typeof(DateTimePicker),
            new PropertyMetadata(DateTimeFormat.FullDateTime, (d, e) => ((DateTimePicker)d).ShowValue()));

        public DateTime? Value
        {
            get => (DateTime?)GetValue(ValueProperty);
            set => SetValue(ValueProperty, value);
        }

        public DateTimeFormat Format
        {
            get => (DateTimeFormat)GetValue(FormatProperty);
            set => SetValue(FormatProperty, value);
        }

        /// <summary>Whether the time part can be picked (the text always shows the whole value).</summary>
        public Visibility TimePickerVisibility { get; set; } = Visibility.Visible;

        protected override void OnLostFocus(RoutedEventArgs e)
        {
            base.OnLostFocus(e);
            // Text that is not a date shows the value again.
            if (DateTime.TryParse(Text, out DateTime typed))
                Value = typed;
            ShowValue();
        }

        private void ShowValue()
        {
            Text = Value.HasValue ? Value.Value.ToString(Pattern()) : string.Empty;
        }

        private string Pattern()
        {
            switch (Format)
            {
                case DateTimeFormat.LongDate: return "D";
                case DateTimeFormat.LongTime: return "T";
                case DateTimeFormat.MonthDay: return "M";
                case DateTimeFormat.RFC1123: return "R";
                case DateTimeFormat.ShortDate: return "d";
                case DateTimeFormat.ShortTime: return "t";
                case DateTimeFormat.SortableDateTime: return "s";
                case DateTimeFormat.UniversalSortableDateTime: return "u";
                case DateTimeFormat.YearMonth: return "Y";
                default: return "F";
            }
        }
    }
}
