/*
 * Hosts a themed grid view for a table viewer model that is read from DataContext. The constructor
 * hooks window events, registers routed command bindings and applies the colour scheme of the
 * located visual service. Most bindings forward to the view model's relay commands, and some pass
 * a fixed parameter. When DataContext changes, the window position is restored from the model's
 * view settings. On close, the position is written back, handlers are detached and the model's
 * Parameters is set to null, which unloads its table.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Commands;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer
{

    /// <summary>
    /// Interaction logic for WindowTableViewer.xaml
    /// </summary>
    public partial class WindowTableViewer : WelmeLio.Core.WPFGUI.Theme.WindowStyle.ThemeWindow
    {
        /// <summary>
        /// Built on the first read of ViewCommandBindings and reused after that.
        /// </summary>
        private CommandBindingCollection _commandBindings;
        public WindowTableViewer()
        {
            InitializeComponent();

            //
            // Hook the window events
            //
            Loaded += Window_Loaded;
            Closing += Window_Closing;
            Closed += Window_Closed;

            // Position restore depends on this event, because ViewModel is only available once
            // DataContext holds the model.
            DataContextChanged += Window_DataContextChanged;

            // Set Command Bindings for the Window
            base.CommandBindings.AddRange(ViewCommandBindings);

            // Load Theme Colors from the registered DataGearAppVisualService
            if (WelmeLio.Core.Architecture.EntityRelationship.ApplicationInstance.Current.Services.Locate<WelmeLio.ApplicationCore.WPF.Interfaces.IAppVisualService>() is Services.DataGearAppVisualService visualService)
            {
                // Applied only when the located service is a DataGearAppVisualService; otherwise
                // the grid keeps its own colour scheme.
                gridView.ColorScheme = visualService.Scheme;
            }
        }

        // Set up the native window once its source is initialized
        protected override void OnSourceInitialized(EventArgs e)
        {
            // Copy the Window Icon from the Owner Window
            if (Owner != null)
            {
                // With no owner the window keeps whatever icon it already has.
                Icon = Owner.Icon;
            }

            // Hide the maximize buttons
            WelmeLio.Windows.API.Helper.WindowHelper.HideMaximizeBox(this);

            // Continue with base initialization
            base.OnSourceInitialized(e);
        }

        /// <summary>
        /// The view model for the data view window.
        /// </summary>
        public WindowTableViewerModel ViewModel
        {
            // Direct cast: null while DataContext is null, and an InvalidCastException if
            // DataContext holds any other type.
            get { return (WindowTableViewerModel)DataContext; }
        }

        /// <summary>
        /// Command bindings for the data view window.
        /// </summary>
        public CommandBindingCollection ViewCommandBindings
        {
            get
            {
                // The collection is built once, but each lambda reads ViewModel at call time, so
                // commands follow a later DataContext change without rebuilding.
                if (_commandBindings == null)
                {
                    // CopyAll and CopyHTMLAll reuse the Copy and CopyHTML relay commands with the
                    // parameter "all". The three zoom bindings share CommandZoom with a
                    // ZoomDirection value, and SelectAll and SelectNone share CommandSelect with
                    // true or false.
                    _commandBindings = new CommandBindingCollection()
                    {
                        // Standard Commands
                        new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose),
                        new CommandBinding(ApplicationCommands.Save,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandSaveAs); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandSaveAs); }),
                        new CommandBinding(ApplicationCommands.Copy,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandCopy); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy); }),
                        new CommandBinding(WindowViewCommands.CopyAll,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandCopy, "all"); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy, "all"); }),
                        new CommandBinding(WindowViewCommands.CopyHTML,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandCopyHTML); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandCopyHTML); }),
                        new CommandBinding(WindowViewCommands.CopyHTMLAll,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandCopyHTML, "all"); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandCopyHTML, "all"); }),

                        // View Editor Commands
                        new CommandBinding(WindowViewCommands.SortRows,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandRowsSort); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandRowsSort); }),
                        new CommandBinding(WindowViewCommands.AutoSizeColumnWidth,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandAutoSizeColumnWidth); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandAutoSizeColumnWidth); }),
                        new CommandBinding(WindowViewCommands.ZoomIn,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandZoom, Constant.ZoomDirection.In); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandZoom, Constant.ZoomDirection.In); }),
                        new CommandBinding(WindowViewCommands.ZoomOut,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandZoom, Constant.ZoomDirection.Out); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandZoom, Constant.ZoomDirection.Out); }),
                        new CommandBinding(WindowViewCommands.ZoomReset,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandZoom, Constant.ZoomDirection.Reset); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandZoom, Constant.ZoomDirection.Reset); }),
                        new CommandBinding(WindowViewCommands.SelectAll,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandSelect, true); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandSelect, true); }),
                        new CommandBinding(WindowViewCommands.SelectNone,
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.Exceute(sender, args, ViewModel?.CommandSelect, false); },
                            (sender, args) => { WelmeLio.Core.MVVM.Helper.CommandMap.CanExceute(sender, args, ViewModel?.CommandSelect, false); }),
                    };
                }

                return _commandBindings;
            }
        }

        private void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            // CompleteOperation attempts a save and returns true only for the parameter "save".
            // Any other value returns false, including a null from a non-string parameter. For
            // example, Close with "save" gives DialogResult true, and a plain Close gives false.
            DialogResult = ViewModel.CompleteOperation(e.Parameter as string);
            Close();
        }
        private void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            // Leaves CanExecute at its default of false, so Close stays disabled until a view
            // model is present.
            if (ViewModel == null)
            {
                return;
            }

            // CanCompleteOperation returns true for every parameter, so with a model Close is
            // always enabled.
            e.CanExecute = ViewModel.CanCompleteOperation(e.Parameter as string);
        }

        private void Window_Loaded(object sender, RoutedEventArgs e)
        {
        }
        private void Window_Closing(object sender, System.ComponentModel.CancelEventArgs e)
        {
        }
        /// <summary>
        /// The position must be saved before Parameters is cleared, and both steps need ViewModel
        /// to still be set here.
        /// </summary>
        private void Window_Closed(object sender, EventArgs e)
        {
            // Save Settings
            new WelmeLio.ApplicationCore.WPF.SettingsSpecialised.WindowPosition(ViewModel.ViewSettings.AddPath("Position")).WindowToSettings(this);

            // See: https://www.codeproject.com/Articles/270020/Avoiding-memory-leaks-in-WPF-and-Silverlight
            Loaded -= Window_Loaded;
            Closing -= Window_Closing;
            Closed -= Window_Closed;
            // Detaching these handlers removes the window's references to its own handler methods
            // once it has closed.
            DataContextChanged -= Window_DataContextChanged;

            // Unload View on close.
            ViewModel.Parameters = null;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on each DataContext change and reads the "Position" settings of the new model,
            // passing 900 and 700 to SettingsToWindow.
            new WelmeLio.ApplicationCore.WPF.SettingsSpecialised.WindowPosition(ViewModel.ViewSettings.AddPath("Position")).SettingsToWindow(this, 900, 700);
        }
        #region TextGridControl Gestures

        /// <summary>
        /// Runs in the tunnelling preview phase, so marking the event handled stops Ctrl+Up and
        /// Ctrl+Down from reaching the grid. The Control test is a bit mask, so Ctrl+Shift+Up is
        /// swallowed too. Other keys and unmodified arrows pass through.
        /// </summary>
        private void Window_PreviewKeyDown(object sender, KeyEventArgs e)
        {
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
        #endregion

    }
}
