using System;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.Command.Model
{
    /// <summary>
    /// A routed UI command declared with its name, display text and owner type.
    /// </summary>
    public class RoutedUICommandEx : RoutedUICommand
    {
        public RoutedUICommandEx(string name, string text, Type ownerType)
            : base(text, name, ownerType)
        {
        }
    }
}
