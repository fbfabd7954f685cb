/*
 * Defines the commands of the profile editing window as shared static objects, each carrying a
 * display name, an optional keyboard shortcut, an image resource key and help text. A static
 * constructor builds every command once, before any field is first read. Every view or handler
 * that refers to a field therefore gets the same configured instance. The behavior of each command
 * is attached by handlers and bindings elsewhere; this class sets only the command metadata.
 */
using WelmeLio.Core.WPFGUI.Command.Model;
using System.Linq;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Commands
{
    /// <summary>
    /// View Commands for the DataProfileWindow
    /// </summary>
    public static class DataProfileCommands
    {
        /// <summary>
        /// Each command is created with a display name and this class as owner type, then given its
        /// gesture, image key and help text. The fields stay null until this constructor runs, so
        /// any new command must be assigned here before it is used.
        /// </summary>
        static DataProfileCommands()
        {
            AddProfile = new RoutedRPSCommand("Profile Add", typeof(DataProfileCommands));
            // OemPlus is the plus/equals key on the main keyboard, not the numeric keypad Add key,
            // so Ctrl with the keypad plus does not trigger this command.
            AddProfile.InputGestures.Add(new KeyGesture(Key.OemPlus, ModifierKeys.Control));
            AddProfile.ImageResource = "button-add";
            AddProfile.HelpText = "Add a new CSV Profile";

            DuplicateProfile = new RoutedRPSCommand("Profile Duplicate", typeof(DataProfileCommands));
            // Ctrl+D duplicates the selected profile; it is the only letter shortcut among the
            // list-editing commands.
            DuplicateProfile.InputGestures.Add(new KeyGesture(Key.D, ModifierKeys.Control));
            DuplicateProfile.ImageResource = "clipboard-copy";
            DuplicateProfile.HelpText = "Duplicate the selected Profile";

            DeleteProfile = new RoutedRPSCommand("Profile Delete", typeof(DataProfileCommands));
            // OemMinus is the main-keyboard minus key, which mirrors the OemPlus gesture used by
            // AddProfile; the keypad Subtract key does not match.
            DeleteProfile.InputGestures.Add(new KeyGesture(Key.OemMinus, ModifierKeys.Control));
            DeleteProfile.ImageResource = "button-remove";
            DeleteProfile.HelpText = "Delete the currently selected Profile";

            MoveProfileUp = new RoutedRPSCommand("Profile Move Up", typeof(DataProfileCommands));
            // Alt+Up and Alt+Down form a pair for the two move commands, and the arrow keys
            // without a modifier are not bound by this class.
            MoveProfileUp.InputGestures.Add(new KeyGesture(Key.Up, ModifierKeys.Alt));
            MoveProfileUp.ImageResource = "angle-up";
            MoveProfileUp.HelpText = "Move the currently selected Profile up";

            MoveProfileDown = new RoutedRPSCommand("Profile Move Down", typeof(DataProfileCommands));
            MoveProfileDown.InputGestures.Add(new KeyGesture(Key.Down, ModifierKeys.Alt));
            MoveProfileDown.ImageResource = "angle-down";
            MoveProfileDown.HelpText = "Move the currently selected Profile down";

            ResetProfiles = new RoutedRPSCommand("Profiles Reset", typeof(DataProfileCommands));
            ResetProfiles.InputGestures.Add(new KeyGesture(Key.R, ModifierKeys.Control));
            ResetProfiles.ImageResource = "data-import";
            ResetProfiles.HelpText = "Reset the Profiles to their defaults";

            // SaveAssociations, ImportProfiles and ExportProfiles get no key gesture, so they can
            // be invoked only from a control or binding that references them.
            SaveAssociations = new RoutedRPSCommand("Save File Associations", typeof(DataProfileCommands));
            SaveAssociations.ImageResource = "file-resources-save-filled";
            SaveAssociations.HelpText = "Update the file associations for any Profiles with extensions set";

            ImportProfiles = new RoutedRPSCommand("Import Profiles", typeof(DataProfileCommands));
            ImportProfiles.ImageResource = "data-import";
            ImportProfiles.HelpText = "Import Profiles from a previously exported file";

            ExportProfiles = new RoutedRPSCommand("Export Profiles", typeof(DataProfileCommands));
            ExportProfiles.ImageResource = "data-export";
            ExportProfiles.HelpText = "Export Profiles to a file for exchange or backup";

            ShowGuide = new RoutedRPSCommand("Show Guide", typeof(DataProfileCommands));
            ShowGuide.InputGestures.Add(new KeyGesture(Key.I, ModifierKeys.Control));
            ShowGuide.ImageResource = "button-info";
            ShowGuide.HelpText = "Show the home page quick guide";

            SaveProfiles = new RoutedRPSCommand("Profiles Save", typeof(DataProfileCommands));
            // Ctrl+S saves the profiles and keeps the window open, unlike SaveCloseProfiles below.
            SaveProfiles.InputGestures.Add(new KeyGesture(Key.S, ModifierKeys.Control));
            SaveProfiles.ImageResource = "save-filled";
            SaveProfiles.HelpText = "Save the current Profiles";

            SaveCloseProfiles = new RoutedRPSCommand("Profiles Save Close", typeof(DataProfileCommands));
            // Ctrl+F4 saves and then closes, while plain F4 on CloseProfiles closes without
            // saving; the two gestures differ only by the Ctrl modifier.
            SaveCloseProfiles.InputGestures.Add(new KeyGesture(Key.F4, ModifierKeys.Control));
            SaveCloseProfiles.ImageResource = "save-filled-close-window";
            SaveCloseProfiles.HelpText = "Save the current Profiles and close the window";

            CloseProfiles = new RoutedRPSCommand("Profiles Close", typeof(DataProfileCommands));
            // WPF's KeyGesture accepts a key with no modifier only for keys such as function keys.
            // F4 qualifies, but a plain letter key here would throw while the static constructor
            // runs, and any later access to a field of this class would then fail with a
            // TypeInitializationException.
            CloseProfiles.InputGestures.Add(new KeyGesture(Key.F4));
            CloseProfiles.ImageResource = "close";
            CloseProfiles.HelpText = "Close the window without saving any changes";
        }

        /// <summary>
        /// Add a profile
        /// </summary>
        public static RoutedRPSCommand AddProfile;
        /// <summary>
        /// Duplicate the selected profile
        /// </summary>
        public static RoutedRPSCommand DuplicateProfile;
        /// <summary>
        /// Delete the selected profile
        /// </summary>
        public static RoutedRPSCommand DeleteProfile;
        /// <summary>
        /// Move the selected profile up
        /// </summary>
        public static RoutedRPSCommand MoveProfileUp;
        /// <summary>
        /// Move the selected profile down
        /// </summary>
        public static RoutedRPSCommand MoveProfileDown;
        /// <summary>
        /// Reset the profiles
        /// </summary>
        public static RoutedRPSCommand ResetProfiles;
        /// <summary>
        /// Save the profile to extension associations
        /// </summary>
        public static RoutedRPSCommand SaveAssociations;
        /// <summary>
        /// Import profiles from an exported file
        /// </summary>
        public static RoutedRPSCommand ImportProfiles;
        /// <summary>
        /// Export profiles
        /// </summary>
        public static RoutedRPSCommand ExportProfiles;
        /// <summary>
        /// Show the quickguide
        /// </summary>
        public static RoutedRPSCommand ShowGuide;
        /// <summary>
        /// Save the current profiles
        /// </summary>
        public static RoutedRPSCommand SaveProfiles;
        /// <summary>
        /// Save the profiles and close the window
        /// </summary>
        public static RoutedRPSCommand SaveCloseProfiles;
        /// <summary>
        /// Close the window without saving
        /// </summary>
        public static RoutedRPSCommand CloseProfiles;
    }
}
