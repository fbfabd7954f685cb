/*
 * Code-behind for the EditorCleaner user control. It serves as an IEditCleanerHost by exposing its
 * DataContext as the cleaner model.
 */
using DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface;
using System.Windows.Controls;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup;

#region EditorCleaner
/// <summary>
/// Interaction logic for EditorCleaner.xaml
/// </summary>
public partial class EditorCleaner : UserControl, IEditCleanerHost
{
  public EditorCleaner()
  {
    InitializeComponent();
    this.Loaded += Panel_Loaded;
    DataContextChanged += Panel_DataContextChanged;
  }

  /// <summary>
  /// A soft cast: returns null when DataContext is missing or not an EditorCleanerModel.
  /// </summary>
  public EditorCleanerModel? ViewModel => DataContext as EditorCleanerModel;

  #region IEditCleanerHost
  /// <summary>
  /// The interface member returns the same value as ViewModel.
  /// </summary>
  public EditorCleanerModel? CleanerModel => ViewModel;
  #endregion


  #region Events
  private void Panel_Loaded(object sender, System.Windows.RoutedEventArgs e)
  {

  }

  private void Panel_DataContextChanged(object sender, System.Windows.DependencyPropertyChangedEventArgs e)
  {
  }
  #endregion
}
#endregion //EditorCleaner
