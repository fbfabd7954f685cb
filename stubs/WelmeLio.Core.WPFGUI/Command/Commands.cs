// Stand-in for the vendor framework WelmeLio.Core.WPFGUI (not available): routed commands that
// carry an image name and help text, command metadata, gestures and their storage.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media;
using WelmeLio.Core.Common;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.WPFGUI.Command.Meta;
using WelmeLio.Core.WPFGUI.Command.Model;

namespace WelmeLio.Core.WPFGUI.Command.Model
{
    /// <summary>A routed UI command with an image resource name and help text.</summary>
    public class RoutedRPSCommand : RoutedUICommand
    {
        public RoutedRPSCommand(string text, Type ownerType)
            : base(text, (text ?? string.Empty).Replace(" ", string.Empty), ownerType) { }

        public string ImageResource { get; set; }

        public string HelpText { get; set; }
    }

    /// <summary>A routed command of the code and template editors.</summary>
    public class RoutedVALMEMEXCommand : RoutedRPSCommand
    {
        public RoutedVALMEMEXCommand(string text, Type ownerType) : base(text, ownerType) { }
    }
}

namespace WelmeLio.Core.WPFGUI.Command.Meta
{
    public class CommandMeta
    {
        public string ImageResource { get; set; }

        public string HelpText { get; set; }
    }

    /// <summary>Image and help text for commands that cannot carry them themselves (system commands).</summary>
    public static class SystemCommandMeta
    {
        private static readonly Dictionary<RoutedCommand, CommandMeta> s_meta = new Dictionary<RoutedCommand, CommandMeta>();

        public static void AddCommands(IEnumerable<KeyValuePair<RoutedCommand, CommandMeta>> commands)
        {
            foreach (var pair in commands)
                s_meta[pair.Key] = pair.Value;
        }

        public static CommandMeta Find(RoutedCommand command)
            => command != null && s_meta.TryGetValue(command, out CommandMeta meta) ? meta : null;
    }
}

namespace WelmeLio.Core.WPFGUI.Command.Helper
{
    public static class CommandHelper
    {
        /// <summary>The routed commands held in the public static fields and properties of the type.</summary>
        public static IEnumerable<RoutedCommand> GetCommands(Type owner)
        {
            const BindingFlags flags = BindingFlags.Public | BindingFlags.Static;
            return owner.GetFields(flags).Select(f => f.GetValue(null))
                .Concat(owner.GetProperties(flags).Where(p => p.GetIndexParameters().Length == 0).Select(p => p.GetValue(null)))
                .OfType<RoutedCommand>();
        }

        /// <summary>The image resource name of the command, with "-small" or "-large" added; null when it has none.</summary>
        public static string GetImageName(RoutedCommand command, bool small)
        {
            string name = (command as RoutedRPSCommand)?.ImageResource ?? SystemCommandMeta.Find(command)?.ImageResource;
            return string.IsNullOrEmpty(name) ? null : name + (small ? "-small" : "-large");
        }

        public static ImageSource GetImage(RoutedCommand command, bool small)
        {
            string key = GetImageName(command, small);
            return key == null ? null : Application.Current?.TryFindResource(key) as ImageSource;
        }

        public static string GetHelpText(RoutedCommand command)
            => (command as RoutedRPSCommand)?.HelpText ?? SystemCommandMeta.Find(command)?.HelpText ?? string.Empty;

        /// <summary>The first key gesture of the command as display text, or an empty string.</summary>
        public static string FirstShortCut(RoutedCommand command)
        {
            var gesture = command?.InputGestures.OfType<KeyGesture>().FirstOrDefault();
            return gesture?.GetDisplayStringForCulture(System.Globalization.CultureInfo.CurrentUICulture) ?? string.Empty;
        }
    }

    public static class GestureHelper
    {
        /// <summary>False for keys that cannot carry a command (modifier keys on their own, system keys).</summary>
        public static bool IsUsable(Key key)
        {
            switch (key)
            {
                case Key.None:
                case Key.LeftCtrl:
                case Key.RightCtrl:
                case Key.LeftAlt:
                case Key.RightAlt:
                case Key.LeftShift:
                case Key.RightShift:
                case Key.LWin:
                case Key.RWin:
                case Key.System:
                case Key.ImeProcessed:
                case Key.DeadCharProcessed:
                    return false;
            }
            return true;
        }

        /// <summary>True when WPF accepts the key and modifiers as a key gesture.</summary>
        public static bool IsValid(Key key, ModifierKeys modifiers)
        {
            if (key == Key.None)
                return false;
            try
            {
                new KeyGesture(key, modifiers);
                return true;
            }
            catch (NotSupportedException)
            {
                return false;
            }
        }
    }
}

namespace WelmeLio.Core.WPFGUI.Command.GestureStorage
{
    using WelmeLio.Core.WPFGUI.Command.Helper;

    /// <summary>One key gesture as stored data.</summary>
    public class GestureItem : NotificationObject
    {
        private Key _key;
        private ModifierKeys _modifiers;

        public GestureItem() { }

        public GestureItem(GestureItem copy)
        {
            _key = copy._key;
            _modifiers = copy._modifiers;
        }

        public GestureItem(Key key, ModifierKeys modifiers)
        {
            _key = key;
            _modifiers = modifiers;
        }

        public GestureItem(KeyGesture gesture) : this(gesture.Key, gesture.Modifiers) { }

        public Key Key
        {
            get => _key;
            set => SetAndNotify(ref _key, value);
        }

        public ModifierKeys Modifiers
        {
            get => _modifiers;
            set => SetAndNotify(ref _modifiers, value);
        }

        public bool IsUsable => GestureHelper.IsValid(_key, _modifiers) && GestureHelper.IsUsable(_key);

        /// <summary>The key gesture, or null when the key and modifiers do not make one.</summary>
        public KeyGesture ToGesture() => GestureHelper.IsValid(_key, _modifiers) ? new KeyGesture(_key, _modifiers) : null;

        public override bool Equals(object obj) => obj is GestureItem other && other._key == _key && other._modifiers == _modifiers;

        public override int GetHashCode() => ((int)_key * 16) ^ (int)_modifiers;
    }

    /// <summary>Key gestures per command name, kept in a JSON file.</summary>
    public class GestureItemSet
    {
        private readonly Dictionary<string, List<GestureItem>> _gestureList;

        public GestureItemSet() : this(new Dictionary<string, List<GestureItem>>()) { }

        private GestureItemSet(Dictionary<string, List<GestureItem>> gestureList)
        {
            _gestureList = gestureList ?? new Dictionary<string, List<GestureItem>>();
        }

        public static GestureItemSet FromFile(string fileName)
        {
            using (TextReader reader = new StreamReader(fileName, Encoding.UTF8))
                return new GestureItemSet(JSON.DecodeFrom<Dictionary<string, List<GestureItem>>>(reader));
        }

        /// <summary>Gives this set's gestures to the commands, as <see cref="ToCommands(GestureItemSet, IEnumerable{RoutedCommand})"/>.</summary>
        public int ToCommands(IEnumerable<RoutedCommand> commands) => ToCommands(this, commands);

        /// <summary>Gives each command whose name is in the set the stored gestures in place of its own. Returns how many gestures were set.</summary>
        public static int ToCommands(GestureItemSet gestureItemSet, IEnumerable<RoutedCommand> commands)
        {
            if (gestureItemSet == null)
                return 0;
            int count = 0;
            foreach (RoutedCommand command in commands)
            {
                if (!gestureItemSet._gestureList.TryGetValue(command.Name, out List<GestureItem> items))
                    continue;
                command.InputGestures.Clear();
                foreach (GestureItem item in items)
                {
                    var gesture = item.ToGesture();
                    if (gesture != null)
                    {
                        command.InputGestures.Add(gesture);
                        count++;
                    }
                }
            }
            return count;
        }
    }
}
