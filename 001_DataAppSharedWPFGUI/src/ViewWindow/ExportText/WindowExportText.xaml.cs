/*
 * A themed dialog window whose Close command both decides and reports the outcome of an export
 * through a WindowExportTextModel, which must be the DataContext. The command can run only when
 * the view model's CanCompleteOperation accepts the command parameter, and running it stores
 * CompleteOperation's result as DialogResult. Setting the DataContext restores the saved window
 * position, and closing saves it again under the same "Position" settings path. Closing also
 * unsubscribes the window's event handlers and clears the view model's Parameters.
 */
namespace DataApp.Shared.WPFGUI.ViewWindow.ExportText;

using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;

using WelmeLio.Core.WPFGUI.Theme.WindowStyle;

using WelmeLio.Windows.API.Helper;

using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

/// <summary>
/// Interaction logic for WindowExportText.xaml
/// </summary>
public partial class WindowExportText : ThemeWindow
{
	/// <summary>
	/// Built on first access to RoutedCommandBindings, so the constructor and any later caller get
	/// the same collection.
	/// </summary>
	private CommandBindingCollection? _routedCommandBindings;

	/// <summary>
	/// Initializes a new instance of the <see cref="WindowExportText"/> class.
	/// </summary>
	public WindowExportText()
	{
		InitializeComponent();

		Loaded += Window_Loaded;
		Closing += Window_Closing;
		Closed += Window_Closed;

		DataContextChanged += Window_DataContextChanged;

		CommandBindings.AddRange(RoutedCommandBindings);
	}

	/// <summary>
	/// Raises the <see cref="E:System.Windows.Window.SourceInitialized" /> event. Inherited.
	/// </summary>
	/// <param name="e">An <see cref="T:System.EventArgs" /> that contains the event data.</param>
	protected override void OnSourceInitialized(EventArgs e)
	{
		if(Owner != null)
		{
			Icon = Owner.Icon;
		}
		WindowHelper.HideMaximizeBox(this);
		base.OnSourceInitialized(e);
	}

	/// <summary>
	/// Gets the view model.
	/// </summary>
	public WindowExportTextModel ViewModel => (WindowExportTextModel)DataContext;

	/// <summary>
	/// Gets the command bindings.
	/// </summary>
	public CommandBindingCollection RoutedCommandBindings
	{
		get
		{
			_routedCommandBindings ??=
				[
					new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose),
				];
			return _routedCommandBindings;
		}
	}

	private void ActionClose(object sender, ExecutedRoutedEventArgs e)
	{
		// A parameter that is not a string reaches CompleteOperation as null, and the result set
		// here becomes the value ShowDialog returns.
		DialogResult = ViewModel.CompleteOperation(e.Parameter as string);
		Close();
	}

	private void CanClose(object sender, CanExecuteRoutedEventArgs e)
	{
		// Before a DataContext is assigned the cast yields null, so CanExecute keeps its default
		// of false.
		if(ViewModel == null)
		{
			return;
		}
		e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
	}

	private void Window_Loaded(object sender, RoutedEventArgs e)
	{
	}

	private void Window_Closing(object sender, CancelEventArgs e)
	{
	}

	private void Window_Closed(object sender, EventArgs e)
	{
		// Window position
		WindowPosition windowPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
		// This is read back in Window_DataContextChanged under the same "Position" path.
		windowPosition.WindowToSettings(this);

		// Unhitch
		Loaded -= Window_Loaded;
		Closing -= Window_Closing;
		Closed -= Window_Closed;

		DataContextChanged -= Window_DataContextChanged;

		ViewModel.Parameters = null;
	}
	private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
	{
		WindowPosition windowPosition = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
		windowPosition.SettingsToWindow(this, 900, 700);
	}

	private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
	{
		// Control+Up and Control+Down are marked handled so they go no further, while other keys
		// and arrows pressed without Control pass through.
		if((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
		{
			switch(e.Key)
			{
			case Key.Up:
				{
					e.Handled = true;
				}
				break;
			case Key.Down:
				{
					e.Handled = true;
				}
				break;
			default:
				break;
			}
		}
	}

}
