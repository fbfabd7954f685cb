// The host of the WPF library, as a program that uses it must be: it registers its services and
// the answers to the library's messages, registers each window for its view model, loads a rule
// set with DataCleanRules.FromFile and opens the rule-set editor over it.
//   DataAppWpfHost.exe [rules.dataclean]
using System;
using System.IO;
using System.Windows;
using DataApp.Shared.Engine.DataClean;
using DataApp.Shared.Engine.DataClean.Macro;
using DataApp.Shared.WPFGUI.Services;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit;
using DataApp.Shared.WPFGUI.ViewWindow.EditorToken;
using DataApp.Shared.WPFGUI.ViewWindow.ExportText;
using DataApp.Shared.WPFGUI.ViewWindow.ImportCSV;
using DataApp.Shared.WPFGUI.ViewWindow.ImportText;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer;
using Microsoft.Win32;
using WelmeLio.ApplicationCore.Boot.Interfaces;
using WelmeLio.ApplicationCore.WPF.Interfaces;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Architecture.Settings;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;

namespace DataAppWpfHost
{
    public partial class App : Application
    {
        /// <summary>
        /// Services and message answers are registered before the main window is built, so they are
        /// in place when it opens.
        /// </summary>
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);

            var services = ApplicationInstance.Current.Services;
            // HostEnvironment creates its data folder under the user's application data when it is
            // constructed.
            services.Register<IAppEnvironmentService>(new HostEnvironment());
            services.Register<IAppFacilitiesService>(new HostFacilities());
            services.Register<IAppVisualService>(new HostVisualService());

            var mediator = ApplicationInstance.Current.Mediator;
            // Each file message is answered with a new dialog of its kind; ShowFileDialog fills it
            // from the message and writes the answer back.
            mediator.Register<MsgShowOpenFile>((sender, message) => ShowFileDialog(new OpenFileDialog(), message));
            mediator.Register<MsgShowSaveFile>((sender, message) => ShowFileDialog(new SaveFileDialog(), message));
            // Cancel is offered only when the message asks for it. Proceed is true only for Yes
            // and Cancelled only for Cancel, so No leaves both false.
            mediator.Register<MsgActionConfirmSingle>((sender, message) =>
            {
                var answer = MessageBox.Show(message.Message, message.Name, message.ShowCancel ? MessageBoxButton.YesNoCancel : MessageBoxButton.YesNo);
                message.Proceed = answer == MessageBoxResult.Yes;
                message.Cancelled = answer == MessageBoxResult.Cancel;
            });

            ViewManager.Register<WindowTableEditorModel, WindowTableEditor>();
            ViewManager.Register<WindowTableViewerModel, WindowTableViewer>();
            // The CSV import model is shown in the text import window.
            ViewManager.Register<WindowImportCSVModel, WindowImportText>();
            ViewManager.Register<WindowExportTextModel, WindowExportText>();
            ViewManager.Register<WindowEditDataProfileModel, WindowEditDataProfile>();
            ViewManager.Register<WindowEditorTokenModel, WindowEditorToken>();

            // The first argument is made a full path before loading; with no argument a new rule
            // set is created and initialised.
            var rules = e.Args.Length > 0 ? DataCleanRules.FromFile(Path.GetFullPath(e.Args[0])) : DataCleanRules.CreateNew(true).InitialiseNew();
            MainWindow = new MainWindow(rules);
            MainWindow.Show();
        }

        private static void ShowFileDialog(FileDialog dialog, MsgFileDialog message)
        {
            dialog.Title = message.Title;
            dialog.Filter = message.Filter;
            dialog.FileName = message.FileName;
            dialog.InitialDirectory = message.InitialDirectory;
            // ShowDialog returns a nullable bool, so only an explicit true counts as proceeding.
            message.Proceed = dialog.ShowDialog() == true;
            // The file name is copied back even when the dialog was cancelled, so callers read it
            // only when Proceed is true.
            message.FileName = dialog.FileName;
        }

        private sealed class HostEnvironment : IAppEnvironmentService
        {
            /// <summary>
            /// Evaluated once; CreateDirectory also returns the folder when it exists already.
            /// </summary>
            public string UserDataPath { get; } = Directory.CreateDirectory(Path.Combine(
                Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "DataAppWpfHost")).FullName;
        }

        private sealed class HostFacilities : IAppFacilitiesService
        {
            public Setting UserSettings { get; } = new Setting();

            public string GetLastLocation(string key, Environment.SpecialFolder fallback)
                => UserSettings.GetValue<string>("Locations/" + key, null) ?? Environment.GetFolderPath(fallback);

            public void UpdateLastLocation(string key, string fileName)
                => UserSettings["Locations/" + key] = Path.GetDirectoryName(fileName);
        }

        private sealed class HostVisualService : DataGearAppVisualService
        {
        }
    }
}
