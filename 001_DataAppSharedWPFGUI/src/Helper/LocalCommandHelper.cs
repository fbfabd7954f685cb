using WelmeLio.ApplicationCore.WPF.Commands;
using WelmeLio.Core.WPFGUI.Command.Meta;
using WelmeLio.Core.WPFGUI.Command.Model;
using System.Collections.Generic;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid;

namespace DataApp.Shared.WPFGUI.Helper;

/// <summary>
/// Local Command help
/// </summary>
public static class LocalCommandHelper
{
    /// <summary>
    /// Runs once before first use of the class, so the icon and help text for Options and Exit are
    /// registered before any command list is shown.
    /// </summary>
    static LocalCommandHelper()
    {
        SystemCommandMeta.AddCommands(new[]
        {
            new KeyValuePair<RoutedCommand, CommandMeta>(CoreCommands.Options, new CommandMeta {ImageResource = "manufacturing-process-2-gears-filled", HelpText = "Open the applications options window."}),
            new KeyValuePair<RoutedCommand, CommandMeta>(CoreCommands.Exit, new CommandMeta  {ImageResource="exit", HelpText = "Close the application."}),
        });
    }

    /// <summary>
    /// List of supported commands
    /// </summary>
    /// <returns></returns>
    public static IEnumerable<RoutedCommand> ListAppCommands()
    {
        yield return ApplicationCommands.Cut;
        yield return ApplicationCommands.Copy;
        yield return ApplicationCommands.Paste;
        yield return ApplicationCommands.Delete;
        yield return ApplicationCommands.Undo;
        yield return ApplicationCommands.Redo;

        // Options and Exit rely on the metadata added in the static constructor.
        yield return CoreCommands.Options;

        yield return CoreCommands.Exit;
    }

    /// <summary>
    /// Check keystroke is a valid command character
    /// </summary>
    /// <param name="key"></param>
    /// <param name="modifiers"></param>
    /// <returns></returns>
    public static bool IsValid(Key key, ModifierKeys modifiers)
    {
        // No key, no modifier
        if (key == Key.None && modifiers == ModifierKeys.None)
            return false;

        // Used elsewhere, not a command
        if (TextGridControl.IsGestureUsed(key, modifiers) == true)
            return false;

        // Simple key, valid
        if (key >= Key.F1 && key <= Key.F24 || key >= Key.NumPad0 && key <= Key.Divide)
            return true;

        // if a modifier used, check not a gesture
        if ((modifiers & (ModifierKeys.Alt | ModifierKeys.Control | ModifierKeys.Windows)) != 0)
        {
            // A modifier on its own, such as pressing Ctrl or the Windows key alone, is not a
            // complete shortcut.
            if ((key >= Key.LWin && key <= Key.RWin) || (key >= Key.LeftShift && key <= Key.RightAlt))
                return false;

            // Any other key with Alt, Ctrl or Windows is accepted; Shift alone does not count as a
            // modifier here, so Shift+A falls through to the letter check and is rejected.
            return true;
        }

        // No modifiers, must be something that needs modifying (i.e. in the range A-Z, 0-9)
        if ((key >= Key.D0 && key <= Key.D9) || (key >= Key.A && key <= Key.Z) || (key >= Key.LeftShift && key <= Key.RightShift))
            return false;

        // No modifiers, and doesn't need one
        return true;
    }
}
