/*
 * Provides an attached boolean that switches an Xceed DateTimePicker between showing date and time
 * and showing only the date. It sets the picker's time-picker visibility and display format
 * together. Objects that are not a DateTimePicker are left unchanged.
 */
using System;
using System.Windows;
using Xceed.Wpf.Toolkit;
using System.Windows.Markup;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Converter
{
	public class AttachedTimeEnabledBehavior
	{
		/// <summary>
		/// The default is false, and WPF calls the callback only when the value changes. A picker
		/// that never sets the property therefore keeps its own settings.
		/// </summary>
		public static readonly DependencyProperty TimeEnabledProperty = DependencyProperty.RegisterAttached("TimeEnabled", typeof(bool), typeof(AttachedTimeEnabledBehavior),
			new FrameworkPropertyMetadata(false, OnTimeEnabledPropertyChanged));

		public static bool GetTimeEnabled(DependencyObject obj)
		{
			return (bool)obj.GetValue(TimeEnabledProperty);
		}

		public static void SetTimeEnabled(DependencyObject obj, bool value)
		{
			obj.SetValue(TimeEnabledProperty, value);
		}

		private static void OnTimeEnabledPropertyChanged(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs e)
		{
			DateTimePicker dateTimePicker = dependencyObject as DateTimePicker;
			if (dateTimePicker == null)
			{
				return;
			}

			bool haveTime = false;
			// Any non-bool new value counts as false, which hides the time part.
			if (e.NewValue is bool)
			{
				haveTime = (bool)e.NewValue;
			}
			if (haveTime)
			{
				dateTimePicker.TimePickerVisibility = Visibility.Visible;
				dateTimePicker.Format = DateTimeFormat.FullDateTime;
			}
			else
			{
				dateTimePicker.TimePickerVisibility = Visibility.Collapsed;
				dateTimePicker.Format = DateTimeFormat.LongDate;
			}
		}
	}
}
