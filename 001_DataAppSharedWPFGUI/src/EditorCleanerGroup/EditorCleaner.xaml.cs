/*
 * Code-behind for the EditorCleanerHost user control. Its constructor registers a lazily created
 * command binding collection, which starts empty.
 */
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup;

#region EditorCleaner
/// <summary>
/// Interaction logic for EditorCleaner.xaml
/// </summary>
public partial class EditorCleanerHost : UserControl
{
  private CommandBindingCollection? _routedCommandBindings;

  public EditorCleanerHost()
  {
    InitializeComponent();

    // This property getter creates the collection on first use. Later reads return the same
    // instance.
    CommandBindings.AddRange(RoutedCommandBindings);
  }

  /// <summary>
  /// A hard cast: a DataContext of another type throws InvalidCastException, while a null
  /// DataContext returns null.
  /// </summary>
  public EditorCleanerModel ViewModel => (EditorCleanerModel)this.DataContext;

  #region Commands

  #region Routed Commands
  private CommandBindingCollection RoutedCommandBindings
  {
    get
    {
      if (_routedCommandBindings is null)
      {
        _routedCommandBindings = new();
      }
      return _routedCommandBindings;
    }
  }
  #endregion //RountedCommands
  #endregion Commands
}
#endregion //EditorCleaner
