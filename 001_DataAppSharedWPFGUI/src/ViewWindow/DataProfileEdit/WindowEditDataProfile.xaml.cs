/*
 * Code-behind for a themed window that edits data profiles, with the window's DataContext expected
 * to be a WindowEditDataProfileModel. Routed profile commands raised anywhere in the window are
 * handled by one lazily built binding collection, which forwards each command to a matching
 * view-model command through CommandMap. The two close commands instead go to ActionClose and
 * CanClose, which ask the view model to complete the operation and then close the window. Closing
 * can be vetoed by the view model's ConfirmClose. Window position is restored from the view
 * model's settings under "Position" whenever the DataContext changes, and written back to the same
 * path when the window has closed.
 */
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Commands;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.SettingsSpecialised;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ViewModel;
using WelmeLio.Core.Text.Scripting;
using WelmeLio.Core.Text.Scripting.Interfaces;
using WelmeLio.Core.WPFGUI.Theme.WindowStyle;
using WelmeLio.Windows.API.Helper;
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows;
using System.Windows.Input;


namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit
{
    /// <summary>
    /// Interaction logic for WindowEditDataProfile.xaml
    /// </summary>
    public partial class WindowEditDataProfile : ThemeWindow
    {
        /// <summary>
        /// Created on first read of RoutedCommandBindings and reused afterwards, so every read
        /// returns the same bindings.
        /// </summary>
        CommandBindingCollection _routedCommandBindings;

        public WindowEditDataProfile()
        {
            InitializeComponent();
            this.Loaded += Window_Loaded;
            this.Closing += Window_Closing;
            this.Closed += Window_Closed;
            this.DataContextChanged += Window_DataContextChanged;

            // The bindings are added before any DataContext exists, which works because each
            // handler reads ViewModel when it runs, not when the binding is built.
            this.CommandBindings.AddRange(this.RoutedCommandBindings);
        }

        protected override void OnSourceInitialized(EventArgs e)
        {
            // Owner is normally assigned before the window is shown, so by now the owner's icon
            // can be copied.
            if (this.Owner != null)
            {
                Icon = this.Owner.Icon;
            }

            // OnSourceInitialized is the first point at which the window has a native handle.
            WindowHelper.HideMinimizeAndMaximizeBoxes(this);
            base.OnSourceInitialized(e);
        }

        public WindowEditDataProfileModel ViewModel
        {
            // Casting a null DataContext yields null, which the command handlers check for. A
            // DataContext of any other type throws InvalidCastException.
            get { return (WindowEditDataProfileModel)this.DataContext; }
        }

        public CommandBindingCollection RoutedCommandBindings
        {
            get
            {
                // One Move command serves both directions, told apart by the extra "up" or "down"
                // argument. SaveCloseProfiles and CloseProfiles share ActionClose and CanClose,
                // and differ only by the "save" argument. ShowGuide is routed to
                // CommandShowOption.
                return _routedCommandBindings ?? (_routedCommandBindings = new CommandBindingCollection()
                {
                    new CommandBinding(DataProfileCommands.AddProfile, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandAdd), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandAdd)),

                    new CommandBinding(DataProfileCommands.DeleteProfile, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandDelete), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandDelete)),

                    new CommandBinding(DataProfileCommands.MoveProfileUp, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "up"), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "up")),

                    new CommandBinding(DataProfileCommands.MoveProfileDown, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandMove, "down"), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandMove, "down")),

                    new CommandBinding(DataProfileCommands.DuplicateProfile, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandCopy), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandCopy)),

                    new CommandBinding(DataProfileCommands.ResetProfiles, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandReset), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandReset)),
                        
                    new CommandBinding(DataProfileCommands.SaveAssociations, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandSaveAssociations), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandSaveAssociations)),

                    new CommandBinding(DataProfileCommands.ImportProfiles, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandImportProfiles), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandImportProfiles)),
                        
                    new CommandBinding(DataProfileCommands.ExportProfiles, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandExportProfiles), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandExportProfiles)),
                        
                    new CommandBinding(DataProfileCommands.ShowGuide, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandShowOption), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandShowOption)),

                    new CommandBinding(DataProfileCommands.SaveProfiles, (sender, args) =>
                        CommandMap.Exceute(sender, args, ViewModel?.CommandSave), (sender, args) =>
                        CommandMap.CanExceute(sender, args, ViewModel?.CommandSave)),

                    new CommandBinding(DataProfileCommands.SaveCloseProfiles, (sender, args) =>
                        CommandMap.Exceute(sender, args, ActionClose, "save"), (sender, args) =>
                        CommandMap.CanExceute(sender, args, CanClose, "save")),

                    new CommandBinding(DataProfileCommands.CloseProfiles, (sender, args) =>
                        CommandMap.Exceute(sender, args, ActionClose), (sender, args) =>
                        CommandMap.CanExceute(sender, args, CanClose))
                });
            }
        }

        /// <summary>
        /// A CommandParameter set on the invoking control wins over paramsAlt. For example,
        /// SaveCloseProfiles with no CommandParameter passes "save", CloseProfiles passes null, and
        /// a non-string parameter also becomes null through the as cast. Close still goes through
        /// Window_Closing, so ConfirmClose can keep the window open after the operation has
        /// completed.
        /// </summary>
        void ActionClose(object sender, ExecutedRoutedEventArgs e, object paramsAlt)
        {
            // Without a view model there is nothing to complete, and the window stays open.
            if (ViewModel == null)
            {
                return;
            }
            ViewModel.CompleteOperation((e.Parameter ?? paramsAlt) as string);
            this.Close();
            return;
        }

        /// <summary>
        /// Returning false without a view model disables both close commands until a DataContext is
        /// set.
        /// </summary>
        bool CanClose(object sender, CanExecuteRoutedEventArgs e, object paramsAlt)
        {
            if (ViewModel == null)
            {
                return false;
            }

            return ViewModel.CanCompleteOperation((e.Parameter ?? paramsAlt) as string);
        }



        private void Window_Loaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// Every close passes through here, including the title-bar button and ActionClose. When
        /// ConfirmClose returns false, the window stays open.
        /// </summary>
        private void Window_Closing(object sender, CancelEventArgs e)
        {
            e.Cancel = !ViewModel.ConfirmClose();
        }

        private void Window_Closed(object sender, EventArgs e)
        {
            // Uses the same "Position" settings path that Window_DataContextChanged reads, so the
            // next window opened with these settings gets this position.
            var windowPosSetting = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            windowPosSetting.WindowToSettings(this);

            // Detaches every handler attached in the constructor.
            this.Loaded -= Window_Loaded;
            this.Closing -= Window_Closing;
            this.Closed -= Window_Closed;
            this.DataContextChanged -= Window_DataContextChanged;
        }

        private void Window_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Runs on each DataContext assignment, so the saved position is applied once the view
            // model and its ViewSettings are available.
            var windowPosSetting = new WindowPosition(ViewModel.ViewSettings.AddPath("Position"));
            windowPosSetting.SettingsToWindow(this, 900, 700);
        }
    }
}
