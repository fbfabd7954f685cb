/*
 * Attached bool property that switches a DateTimePicker between date-only and date-with-time
 * display. Setting it on any other element is ignored.
 */
using WelmeLio.Core.WPFGUI.Controls;

using System.Windows;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Behaviour;

public class AttachedTimeEnabledBehavior
{
  /// <summary>
  /// The change callback runs only when the value actually changes, so a picker that never sets the
  /// property keeps its own settings rather than being forced to date-only.
  /// </summary>
  public static readonly DependencyProperty TimeEnabledProperty = DependencyProperty.RegisterAttached("TimeEnabled", typeof(bool), typeof(AttachedTimeEnabledBehavior), new FrameworkPropertyMetadata(false, OnTimeEnabledPropertyChanged));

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
    if (dependencyObject is not DateTimePicker dateTimePicker)
      return;

    bool isTimeEnabled = false;

    if (e.NewValue is bool boolean)
      isTimeEnabled = boolean;

    // True shows the time part and uses LongDateTime; false collapses it and uses LongDate.
    if (isTimeEnabled)
    {
      dateTimePicker.TimePickerVisibility = Visibility.Visible;
      dateTimePicker.Format = WelmeLio.Core.WPFGUI.Controls.DateTimeFormat.LongDateTime;
    }
    else
    {
      dateTimePicker.TimePickerVisibility = Visibility.Collapsed;
      dateTimePicker.Format = WelmeLio.Core.WPFGUI.Controls.DateTimeFormat.LongDate;
    }
  }
}
