/*
 * Dialog window whose DataContext must be an ImportCSV.WindowImportCSVModel, read back through
 * ViewModel. The Close routed command asks the model whether the operation named by the command's
 * string parameter can complete. When it runs, it stores the model's answer as DialogResult before
 * closing. Placement is restored from the model's view settings on each DataContext change and
 * written back on close, when the handlers are detached and the model's Parameters cleared.
 * Ctrl+Up and Ctrl+Down are swallowed in the preview key handler.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.Windows.API.Helper;

using DataApp.Shared.WPFGUI.Services;

namespace DataApp.Shared.WPFGUI.ViewWindow.ImportText
{
  /// <summary>
  /// Interaction logic for WindowImportText.xaml
  /// </summary>
  public partial class WindowImportText : ThemeWindow
  {
    //1:Properties
    
    CommandBindingCollection _routedCommandBindings;

    /// <summary>
    /// Handlers attached here are detached again in Window_Closed, and the command bindings come
    /// from the lazily built RoutedCommandBindings collection.
    /// </summary>
    public WindowImportText()
    {
      InitializeComponent();

      Loaded += Window_Loaded;
      Closing += Window_Closing;
      Closed += Window_Closed;
      DataContextChanged += Window_DataContextChanged;

      CommandBindings.AddRange(RoutedCommandBindings);

      // The grids get a color scheme only when the located visual service is a
      // DataGearAppVisualService; with any other service they keep their own.
      if (ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() is DataGearAppVisualService scheme)
      {
        this.gridView.ColorScheme = scheme.Scheme;
        this.gridView2.ColorScheme = scheme.Scheme;
      }
    }

    protected override void OnSourceInitialized(System.EventArgs e)
    {
      // The owner's icon is reused only when an owner was set before the window handle was
      // created.
      if (Owner != null)
      {
        this.Icon = this.Owner.Icon;
      }

      WindowHelper.HideMaximizeBox(this);

      base.OnSourceInitialized(e);
    }

    public ImportCSV.WindowImportCSVModel ViewModel { get => (ImportCSV.WindowImportCSVModel)DataContext; }

    public CommandBindingCollection RoutedCommandBindings
    {
      get
      {
        if (_routedCommandBindings == null)
        {
          _routedCommandBindings = new CommandBindingCollection
          {
            new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose)
          };
        }

        return _routedCommandBindings;
      }
    }

    void ActionClose(object sender, ExecutedRoutedEventArgs e)
    {
      // A parameter that is not a string reaches the model as null, and the model's answer becomes
      // DialogResult for the caller.
      DialogResult = ViewModel.CompleteOperation(e.Parameter as string);
      Close();
    }

    void CanClose(object sender, CanExecuteRoutedEventArgs e)
    {
      // Without a DataContext, CanExecute keeps its default of false, so Close stays disabled
      // until a model is attached.
      if (ViewModel == null)
      {
        return;
      }

      e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
    }

    //1:Event
    //1:WindowEvent
    //+Loaded
    void Window_Loaded(object sender, RoutedEventArgs e)
    {

    }

    //+Closing
    void Window_Closing(object sender, CancelEventArgs e)
    {

    }

    //+Closed
    void Window_Closed(object sender, System.EventArgs e)
    {
      // Placement is written to the same Position path that Window_DataContextChanged reads from.
      new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);

      Loaded -= Window_Loaded;
      Closing -= Window_Closing;
      Closed -= Window_Closed;
      DataContextChanged -= Window_DataContextChanged;
      ViewModel.Parameters = null;
    }

    void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
    {
      // Runs on every DataContext change and reads the position from the new model's settings,
      // passing 900 and 700 along with the window.
      new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 900, 700);
    }

    //2:Window
    
    private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
    {
      // Bit test on the modifier flags, so the keys are caught even when Shift or Alt is also
      // held; marking them handled in the preview pass keeps them from reaching the controls
      // inside.
      if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
      {
        switch (e.Key)
        {
          case Key.Up:
            e.Handled = true;
            break;
          case Key.Down:
            e.Handled = true;
            break;
        }

      }
    }
  }
}
