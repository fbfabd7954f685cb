/*
 * Code-behind for a themed table-editor window, where the view model in DataContext does the work.
 * The constructor hooks window events and registers routed command bindings, each of which
 * forwards to a command on the view model. A DataContext change restores the window position from
 * the view model's settings. Closing goes through the view model three times: CompleteOperation
 * sets DialogResult, ConfirmClose may cancel, and on Closed the position is saved, the handlers
 * are detached and Parameters is cleared.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Commands;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Constant;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.Windows.API.Helper;
using ICSharpCode.AvalonEdit;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor
{
	public partial class WindowTableEditor : ThemeWindow
	{
		#region Fields

		/// <summary>
		/// Cache for ViewCommandBindings; it stays null until the getter first runs, which happens
		/// in the constructor.
		/// </summary>
		private CommandBindingCollection _commandBindings;

		#endregion //Fields

		#region Constructor

		public WindowTableEditor()
		{
			InitializeComponent();

			Loaded			+= Window_Loaded;
			Closing			+= Window_Closing;
			Closed			+= Window_Closed;
			DataContextChanged += Window_DataContextChanged;

			// The bindings are added before any DataContext exists. That works because each
			// handler reads ViewModel only when it runs, and ?. passes a null command to
			// CommandMap while no view model is set.
			CommandBindings.AddRange(ViewCommandBindings);

			// The grid's color scheme is set only when the located visual service is a
			// DataGearAppVisualService; with any other service, gridView keeps the scheme it
			// already has.
			if (ApplicationInstance.Current.Services.Locate<IAppVisualService>() is DataGearAppVisualService themeProvider)
			{
				gridView.ColorScheme = themeProvider.Scheme;
			}
		}

		#endregion //Constructor

		#region Base Overrides

		/// <summary>
		/// WPF raises this once the native window handle exists, and it runs before the window is
		/// first shown.
		/// </summary>
		protected override void OnSourceInitialized(EventArgs e)
		{
			if (Owner != null)
			{
				// The icon is inherited only when an owner was set before showing; otherwise the
				// window keeps its own icon.
				Icon = Owner.Icon;
			}

			WindowHelper.HideMaximizeBox(this);

			base.OnSourceInitialized(e);
		}

		#endregion //Base Overrides

		#region Properties

		/// <summary>
		/// A hard cast: this is null while DataContext is null, and it throws InvalidCastException
		/// if DataContext holds any other type. Most handlers below use it without a null check.
		/// </summary>
		public WindowTableEditorModel ViewModel
		{
			get
			{
				return (WindowTableEditorModel)DataContext;
			}
		}

		public CommandBindingCollection ViewCommandBindings
		{
			get
			{
				// The collection is built once, so repeated reads return the same bindings and the
				// constructor registers each binding a single time.
				if (_commandBindings == null)
				{
					// Several routed commands share one view-model command and differ only by the
					// extra argument: a CellPlacement for paste, row add and row duplicate, a
					// ZoomDirection for zoom, and true or false for select all or none. Execute
					// and CanExecute always pass the same argument, so a menu item is enabled
					// exactly when its own variant can run.
					_commandBindings = new CommandBindingCollection
					{
						//Common commands
						new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose),
						new CommandBinding(ApplicationCommands.Save, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandDocumentSave),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandDocumentSave)),
						new CommandBinding(ApplicationCommands.Cut, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandCut),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandCut)),
						new CommandBinding(ApplicationCommands.Copy, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandCopy),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy)),

						new CommandBinding(ApplicationCommands.Paste, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandPaste, CellPlacement.Overwrite),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandPaste, CellPlacement.Overwrite)),
						new CommandBinding(WindowEditCommands.PasteInsert, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandPaste, CellPlacement.BeforePosition),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandPaste, CellPlacement.BeforePosition)),
						new CommandBinding(WindowEditCommands.PasteAppend, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandPaste, CellPlacement.Append),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandPaste, CellPlacement.Append)),
						new CommandBinding(WindowEditCommands.PasteTransparent, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandPaste, CellPlacement.OverwriteTransparent),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandPaste, CellPlacement.OverwriteTransparent)),
						new CommandBinding(ApplicationCommands.Delete, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandDelete),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandDelete)),

						new CommandBinding(WindowEditCommands.RowsAddAbove, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.BeforePosition),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.BeforePosition)),
						new CommandBinding(WindowEditCommands.RowsAddBelow, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.AfterPosition),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.AfterPosition)),
						new CommandBinding(WindowEditCommands.RowsAddAppend, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.Append),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsAdd, CellPlacement.Append)),

						new CommandBinding(WindowEditCommands.RowsDuplicateAbove, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.BeforePosition),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.BeforePosition)),
						new CommandBinding(WindowEditCommands.RowsDuplicateBelow, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.AfterPosition),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDuplicate, CellPlacement.AfterPosition)),

						new CommandBinding(WindowEditCommands.RowsDelete, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDelete),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDelete)),
						new CommandBinding(WindowEditCommands.SortRows, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsSort),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsSort)),
						new CommandBinding(WindowEditCommands.RowsDeleteEmpty, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDeleteEmpty),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDeleteEmpty)),
						new CommandBinding(WindowEditCommands.DeleteDuplicateRows, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDeleteDuplicate),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDeleteDuplicate)),
						new CommandBinding(WindowEditCommands.RowsDeleteAll, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRowsDeleteAll),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsDeleteAll)),
						new CommandBinding(WindowEditCommands.AutoSizeColumnWidth, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandAutoSizeColumnWidth),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandAutoSizeColumnWidth)),

						new CommandBinding(WindowEditCommands.ZoomIn, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandZoom, ZoomDirection.In),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandZoom, ZoomDirection.In)),
						new CommandBinding(WindowEditCommands.ZoomOut, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandZoom, ZoomDirection.Out),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandZoom, ZoomDirection.Out)),
						new CommandBinding(WindowEditCommands.ZoomReset, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandZoom, ZoomDirection.Reset),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandZoom, ZoomDirection.Reset)),

						new CommandBinding(WindowEditCommands.SelectAll, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSelect, true),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSelect, true)),
						new CommandBinding(WindowEditCommands.SelectNone, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandSelect, false),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandSelect, false)),

						new CommandBinding(ApplicationCommands.Undo, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandUndo),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandUndo)),
						new CommandBinding(ApplicationCommands.Redo, (sender, args) => CommandMap.Exceute(sender, args, ViewModel?.CommandRedo),
							(sender, args) => CommandMap.CanExceute(sender, args, ViewModel?.CommandRedo)),
					};
				}
				return _commandBindings;
			}
		}

		#endregion //Properties

		#region Events

		/// <summary>
		/// The command parameter, if it is a string, tells the view model which way to finish, and
		/// its bool? result becomes DialogResult. WPF only accepts DialogResult on a window opened
		/// with ShowDialog. Close still raises Closing, so ConfirmClose can veto this path too.
		/// </summary>
		private void ActionClose(object sender, ExecutedRoutedEventArgs e)
		{
			DialogResult = ViewModel.CompleteOperation(e.Parameter as string);
			Close();
		}

		/// <summary>
		/// CanExecute starts out false, so leaving early keeps Close disabled until a view model is
		/// attached.
		/// </summary>
		private void CanClose(object sender, CanExecuteRoutedEventArgs e)
		{
            if (ViewModel == null)
            {
                return;
            }
			e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
		}

		private void Window_Loaded(object sender, RoutedEventArgs e)
		{

		}

		/// <summary>
		/// If ConfirmClose returns false, the window stays open; this applies to the title-bar
		/// button and to ActionClose alike.
		/// </summary>
		private void Window_Closing(object sender, CancelEventArgs e)
		{
			e.Cancel = !ViewModel.ConfirmClose();
		}

		private void Window_Closed(object sender, EventArgs e)
		{
            // The position goes to the same "Position" settings path that
            // Window_DataContextChanged reads, so the next window opened with these settings
            // reappears where this one closed.
            new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);

			// Detaching these handlers means the window no longer references itself through its
			// own events once it is closed.
			this.Loaded						-= Window_Loaded;
			this.Closing					-= Window_Closing;
			this.Closed						-= Window_Closed;
			this.DataContextChanged			-= Window_DataContextChanged;

			// Clearing Parameters drops whatever the caller passed in, while the view model object
			// itself stays in DataContext.
			ViewModel.Parameters = null;
		}

		/// <summary>
		/// This runs on every DataContext change, so the new value must be a non-null
		/// WindowTableEditorModel. Fixed width and height values of 900 and 700 are passed along
		/// with the saved settings.
		/// </summary>
		private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
		{
			new WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 900, 700);
		}

		/// <summary>
		/// Because this is a Preview (tunnelling) handler, marking the key handled stops it before
		/// any child control, the grid included, sees it.
		/// </summary>
		private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			// The check only requires that Ctrl is held. Ctrl+Shift+Up and Ctrl+Alt+Down are
			// therefore swallowed too, while every other key passes through untouched.
			if ((Keyboard.Modifiers & ModifierKeys.Control) == ModifierKeys.Control)
			{
				switch (e.Key)
				{
					case Key.Up:
						e.Handled = true;
						return;
					case Key.Down:
						e.Handled = true;
						return;
				}
			}
		}

		#endregion //Events

	}
}
