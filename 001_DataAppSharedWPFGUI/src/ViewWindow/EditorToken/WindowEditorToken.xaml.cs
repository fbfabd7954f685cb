/*
 * Code-behind for a small themed editor window whose DataContext is a WindowEditorTokenModel. When
 * the located visual service also supplies theme colours, the code editor is themed with the app's
 * dark mode, background, foreground and a gray shade. ApplicationCommands.Close is the only bound
 * command. It sets DialogResult from the view model's Closing, which is true only for the "update"
 * parameter, and then closes the window. Window position is restored from the view model's
 * settings when the DataContext changes and saved when the window has closed.
 */
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken.Parameters;
using ICSharpCode.AvalonEdit.Document;
using ICSharpCode.AvalonEdit.Highlighting;
using ICSharpCode.AvalonEdit.Highlighting.Xshd;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.ApplicationCore.WPF.Services;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Helper;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.Core.WPFGUI.Theming.Interface;
using WelmeLio.Core.WPFGUI.TextEditor.CodeEditor.Helper;
using WelmeLio.Windows.API.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;

namespace DataApp.Shared.WPFGUI.ViewWindow.EditorToken
{
    /// <summary>
    /// Interaction logic for WindowEditorToken.xaml
    /// </summary>
    public partial class WindowEditorToken : ThemeWindow
    {
        CommandBindingCollection _routedCommandBindings;

        public WindowEditorToken()
        {
            InitializeComponent();

            this.Loaded += WindowEditorToken_Loaded;
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.DataContextChanged += Window_DataContextChanged;

            //Main Theme
            if (ApplicationInstance.Current.Services.Locate<IAppVisualService>() is IThemeColorSupplier themeSupplier)
            {
                // A colour the supplier does not return becomes the default value of its type.
                // When the service is not an IThemeColorSupplier, theming is skipped.
                ThemeHelper.ApplyTheme(textEditor, themeSupplier.DarkMode,
                    themeSupplier.GetThemeColor("Background").GetValueOrDefault(),
                    themeSupplier.GetThemeColor("Foreground").GetValueOrDefault(),
                    themeSupplier.GetThemeColor("Gray.S05").GetValueOrDefault());
            }

            // The binding handlers read ViewModel only when they run, so adding them before a
            // DataContext exists is fine.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }


        protected override void OnSourceInitialized(EventArgs e)
        {
            if (this.Owner != null)
            {
                // The window takes its owner's icon when an owner was set before showing.
                Icon = this.Owner.Icon;
            }

            // OnSourceInitialized is the first point at which the window has a native handle.
            WindowHelper.HideMinimizeAndMaximizeBoxes(this);
            base.OnSourceInitialized(e);
        }

        public WindowEditorTokenModel ViewModel
        {
            // A null DataContext gives null. Any type other than WindowEditorTokenModel throws
            // InvalidCastException.
            get { return (WindowEditorTokenModel)this.DataContext; }
        }

        CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                return _routedCommandBindings ?? (_routedCommandBindings = new CommandBindingCollection()
                {
                    new CommandBinding(ApplicationCommands.Close, ActionClose, CanClose)
                });
            }
        }

        /// <summary>
        /// For "update", Closing has already copied the editor text into Parameters.FieldTemplate,
        /// and DialogResult becomes true. Any other parameter leaves the template untouched and
        /// gives false. In WPF, assigning DialogResult throws if the window was not opened with
        /// ShowDialog.
        /// </summary>
        void ActionClose(object sender, ExecutedRoutedEventArgs e)
        {
            this.DialogResult = ViewModel.Closing(e.Parameter);
            this.Close();
        }

        /// <summary>
        /// Closing is always allowed; parameters are only interpreted in ActionClose.
        /// </summary>
        void CanClose(object sender, CanExecuteRoutedEventArgs e)
        {
            e.CanExecute = true;
        }

        private void WindowEditorToken_Loaded(object sender, RoutedEventArgs e)
        {

        }

        private void Window_Closing(object sender, CancelEventArgs e)
        {
            // ConfirmClose in this view model always returns true, so this never cancels.
            e.Cancel = !ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Saves to the same "Position" path that Window_DataContextChanged reads.
            var windowPosSetting = new WindowPosition(this.ViewModel.ViewSettings.AddPath("Position"));
            windowPosSetting.WindowToSettings(this);
            // Clears the command bindings, which were added in the constructor.
            this.CommandBindings.Clear();


            // Detaches all handlers attached in the constructor.
            this.Loaded -= WindowEditorToken_Loaded;
            this.Closing -= Window_Closing;
            this.Closed -= Window_Closed;
            this.DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on each DataContext assignment, passing 900 and 700 along with the window to
            // SettingsToWindow.
            var windowPosSetting = new WindowPosition(this.ViewModel.ViewSettings.AddPath("Position"));
            windowPosSetting.SettingsToWindow(this, 900, 700);
        }


    }
}
