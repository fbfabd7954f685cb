// Stand-in for the vendor framework WelmeLio.ApplicationCore.WPF (not available): clipboard, title,
// design-mode and window-position helpers, and the application's core commands.
using System;
using System.ComponentModel;
using System.IO;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using WelmeLio.Core.Architecture.Settings;

namespace WelmeLio.ApplicationCore.WPF.Helper
{
    public static class ClipboardHelper
    {
        private const int Retries = 5;

        /// <summary>Puts the data on the clipboard, retrying while another program holds it. False when it could not.</summary>
        public static bool SetDataObjectSafe(object data, bool copy)
        {
            for (int attempt = 0; attempt < Retries; attempt++)
            {
                try
                {
                    Clipboard.SetDataObject(data, copy);
                    return true;
                }
                catch (COMException)
                {
                    System.Threading.Thread.Sleep(20);
                }
            }
            return false;
        }

        public static string GetClipboardText() => GetClipboardText(null);

        /// <summary>The text of the data object (the clipboard when null), or an empty string.</summary>
        public static string GetClipboardText(IDataObject data)
        {
            try
            {
                data = data ?? Clipboard.GetDataObject();
                if (data == null)
                    return string.Empty;
                if (data.GetDataPresent(DataFormats.UnicodeText))
                    return data.GetData(DataFormats.UnicodeText) as string ?? string.Empty;
                if (data.GetDataPresent(DataFormats.Text))
                    return data.GetData(DataFormats.Text) as string ?? string.Empty;
            }
            catch (COMException)
            {
            }
            return string.Empty;
        }

        public static bool HasText() => Clipboard.ContainsText();

        public static bool HasHTML() => Clipboard.ContainsData(DataFormats.Html);
    }

    public static class TitleHelper
    {
        /// <summary>"file - application", with a '*' after the file name when it has changes.</summary>
        public static string MakeFileTitle(string application, string filePath, bool changed)
        {
            string name = string.IsNullOrEmpty(filePath) ? "Untitled" : Path.GetFileName(filePath);
            return $"{name}{(changed ? "*" : string.Empty)} - {application}";
        }

        /// <summary>The window title, with a '*' when there are changes.</summary>
        public static string MakeWindowTitle(string title, bool? changed)
            => changed == true ? title + "*" : title;
    }

    public static class EnvironmentHelper
    {
        public static bool InDesignMode() => DesignerProperties.GetIsInDesignMode(new DependencyObject());
    }
}

namespace WelmeLio.ApplicationCore.WPF.SettingsSpecialised
{
    /// <summary>Keeps a window's place and size in a settings node.</summary>
    public class WindowPosition
    {
        private readonly Setting _settings;

        public WindowPosition(Setting settings)
        {
            _settings = settings;
        }

        public void WindowToSettings(Window window)
        {
            if (window == null || _settings == null)
                return;
            Rect bounds = window.WindowState == WindowState.Normal
                ? new Rect(window.Left, window.Top, window.Width, window.Height)
                : window.RestoreBounds;
            _settings["Left"] = bounds.Left;
            _settings["Top"] = bounds.Top;
            _settings["Width"] = bounds.Width;
            _settings["Height"] = bounds.Height;
            _settings["Maximised"] = window.WindowState == WindowState.Maximized;
        }

        /// <summary>Restores the window; the given size is used when nothing is stored.</summary>
        public void SettingsToWindow(Window window, double width, double height)
        {
            if (window == null || _settings == null)
                return;
            window.Width = _settings.GetValue("Width", width);
            window.Height = _settings.GetValue("Height", height);
            double left = _settings.GetValue("Left", double.NaN);
            double top = _settings.GetValue("Top", double.NaN);
            if (!double.IsNaN(left) && !double.IsNaN(top))
            {
                window.WindowStartupLocation = WindowStartupLocation.Manual;
                window.Left = left;
                window.Top = top;
            }
            if (_settings.GetValue("Maximised", false))
                window.WindowState = WindowState.Maximized;
        }
    }
}

namespace WelmeLio.ApplicationCore.WPF.Commands
{
    public static class CoreCommands
    {
        public static readonly RoutedUICommand Options = new RoutedUICommand("Options", nameof(Options), typeof(CoreCommands));

        public static readonly RoutedUICommand Exit = new RoutedUICommand("Exit", nameof(Exit), typeof(CoreCommands));
    }
}

namespace WelmeLio.Windows.API.Helper
{
    /// <summary>Hides caption buttons of a window through the Win32 window style.</summary>
    public static class WindowHelper
    {
        private const int GWL_STYLE = -16;
        private const int WS_MAXIMIZEBOX = 0x10000;
        private const int WS_MINIMIZEBOX = 0x20000;

        [DllImport("user32.dll")]
        private static extern int GetWindowLong(IntPtr hwnd, int index);

        [DllImport("user32.dll")]
        private static extern int SetWindowLong(IntPtr hwnd, int index, int value);

        public static void HideMaximizeBox(Window window) => ClearStyle(window, WS_MAXIMIZEBOX);

        public static void HideMinimizeAndMaximizeBoxes(Window window) => ClearStyle(window, WS_MAXIMIZEBOX | WS_MINIMIZEBOX);

        private static void ClearStyle(Window window, int bits)
        {
            IntPtr hwnd = new System.Windows.Interop.WindowInteropHelper(window).Handle;
            if (hwnd == IntPtr.Zero)
                return;
            SetWindowLong(hwnd, GWL_STYLE, GetWindowLong(hwnd, GWL_STYLE) & ~bits);
        }
    }
}
