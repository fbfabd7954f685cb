// Stand-in for the vendor framework WelmeLio.Core.WPFGUI (not available): the themed window base, a plain Window.
using System.Windows;

namespace WelmeLio.Core.WPFGUI.Theme.WindowStyle
{
    public class ThemeWindow : Window
    {
    }
}
