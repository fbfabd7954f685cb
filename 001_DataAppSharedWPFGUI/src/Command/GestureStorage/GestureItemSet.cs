using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Input;
using WelmeLio.Core.WPFGUI.Command.Helper;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.Text.Serialisation.JSON.Output;

namespace DataApp.Shared.WPFGUI.Command.GestureStorage
{
    /// <summary>
    /// Gestures are keyed by RoutedUICommand.Name, not by instance, so two commands with the same
    /// Name share one entry.
    /// </summary>
    public class GestureItemSet
    {
        private const int BUFFER_SIZE = 1024 * 16;

        // Mapping from command.name to List of KeyGestures.
        private readonly Dictionary<string, List<GestureItem>> _gestureList = new Dictionary<string, List<GestureItem>>();

        /// <summary>Default Constructor creates instance with no gesture information.</summary>
        public GestureItemSet()
        {
        }

        /// <summary>Constructor from Dictionary of gesture information.</summary>
        private GestureItemSet(Dictionary<string, List<GestureItem>> gestureList)
        {
            // The decoded dictionary is kept as is, not copied.
            _gestureList = gestureList;
        }

        /// <summary>Constructor from copy of another instance.</summary>
        private GestureItemSet(GestureItemSet setCopy)
        {
            // Each list is copied so adding or removing in one set leaves the other alone; the
            // GestureItem entries themselves are not cloned.
            foreach (var kvp in setCopy._gestureList)
                _gestureList[kvp.Key] = new List<GestureItem>(kvp.Value);
        }

        /// <summary>Number of commands with keyboard gesture information.</summary>
        public int Count => _gestureList.Count;

        /// <summary>
        /// Get array of matching keyboard gestures of current keystore for Routed UI Command static instance
        /// otherwise null if not found.
        /// </summary>
        public List<GestureItem> GetGestures(RoutedUICommand command)
        {
            // The stored list itself is returned, so changes made by the caller alter this set.
            if (_gestureList.TryGetValue(command.Name, out var gestureItems))
                return gestureItems;

            return null;
        }

        /// <summary>Set gestures for Routed UI Command static instance, command is removed if gestures is empty or null</summary>
        public bool SetGestures(RoutedUICommand command, IEnumerable<GestureItem> gestures, bool filterUsable = false)
        {
            // Stays null until one gesture is kept, so null afterwards means empty input or
            // everything filtered out.
            List<GestureItem> itemGestures = null;

            foreach (GestureItem gestKey in gestures)
            {
                // With filterUsable false every gesture is kept, usable or not.
                if (!filterUsable || (gestKey.IsUsable && GestureHelper.IsUsable(gestKey.Key)))
                {
                    itemGestures = itemGestures ?? new List<GestureItem>();
                    itemGestures.Add(gestKey);
                }
            }

            // Returns true only when the stored entry changed. An equal sequence, or nothing to
            // add for an unknown command, returns false.
            if (_gestureList.TryGetValue(command.Name, out var commandGestures))
            {
                // We could not add any key gestures, so remove command.
                if (itemGestures == null)
                {
                    _gestureList.Remove(command.Name);
                    return true;
                }

                // We have key gestures and can compare them.
                if (!itemGestures.SequenceEqual(commandGestures))
                {
                    _gestureList[command.Name] = itemGestures;
                    return true;
                }
            }
            else if (itemGestures != null)
            {
                // New key gestures.
                _gestureList[command.Name] = itemGestures;
                return true;
            }

            return false;
        }

        /// <summary>Setting single KeyGesture for RoutedUICommand via Key only</summary>
        public bool SetGesture(RoutedUICommand command, Key key)
        {
            return SetGesture(command, key, ModifierKeys.None);
        }

        /// <summary>Setting single KeyGesture for RoutedUICommand via Key and ModifierKeys</summary>
        public bool SetGesture(RoutedUICommand command, Key key, ModifierKeys modifiers)
        {
            // Invalid or unusable keys return false and leave any existing gestures untouched.
            // Otherwise all existing gestures of the command are replaced by this single one.
            if (GestureHelper.IsValid(key, modifiers) && GestureHelper.IsUsable(key))
            {
                var gestures = new List<GestureItem>
                {
                    new GestureItem(key, modifiers)
                };

                _gestureList[command.Name] = gestures;
                return true;
            }

            return false;
        }

        /// <summary>Copies key bindings from another instance, returns number of KeyGesture's copied</summary>
        public int UpdateFrom(GestureItemSet sourceGestures, bool filterUsable = false)
        {
            if (sourceGestures == null)
                return 0;

            int count = 0;

            // Only commands already present here are updated; commands found only in the source
            // are skipped. The result counts gestures, not commands.
            foreach (var kvp in sourceGestures._gestureList)
            {
                if (_gestureList.TryGetValue(kvp.Key, out var cmdGestures))
                {
                    // The list is cleared before filtering, so if no source gesture passes, an
                    // empty entry remains and still adds to Count.
                    cmdGestures.Clear();
                    foreach (GestureItem gestKey in kvp.Value)
                    {
                        if (!filterUsable || (gestKey.IsUsable && GestureHelper.IsUsable(gestKey.Key)))
                        {
                            cmdGestures.Add(gestKey);
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>Removes all keystore information</summary>
        public void Clear()
        {
            _gestureList.Clear();
        }

        /// <summary>Return new GestureItemSet from Linq Collection of all IKeyGesture with instances of RoutedUICommand</summary>
        public static GestureItemSet FromCommands(IEnumerable<RoutedUICommand> commands)
        {
            // Commands without any KeyGesture get no entry.
            var gestureItemSet = new GestureItemSet();

            foreach (RoutedUICommand command in commands)
                gestureItemSet._SetGestures(command, command.InputGestures);

            return gestureItemSet;
        }

        /// <summary>
        /// Only commands with an entry have their InputGestures cleared and replaced; other
        /// commands keep their current gestures. An empty entry leaves its command with none.
        /// Returns the number of gestures attached.
        /// </summary>
        public static int ToCommands(GestureItemSet gestureItemSet, IEnumerable<RoutedUICommand> commands)
        {
            if (gestureItemSet == null) return 0;

            int count = 0;
            foreach (RoutedUICommand command in commands)
            {
                if (gestureItemSet._gestureList.TryGetValue(command.Name, out List<GestureItem> gestureItems))
                {
                    command.InputGestures.Clear();

                    foreach (GestureItem gestureItem in gestureItems)
                    {
                        var gesture = gestureItem.ToGesture();            // This will decode text into KeyGesture instance
                        // Items that cannot be turned into a gesture are dropped silently and not
                        // counted.
                        if (gesture != null)
                        {
                            command.InputGestures.Add(gesture);           // Attach gesture to command
                            count++;
                        }
                    }
                }
            }

            return count;
        }

        /// <summary>Load gesture info from file using json format</summary>
        public static GestureItemSet FromFile(string fileName)
        {
            // FileMode.Open throws if the file does not exist.
            using (Stream strm = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, BUFFER_SIZE, FileOptions.SequentialScan))
            using (TextReader reader = new StreamReader(strm, Encoding.UTF8, false, BUFFER_SIZE, true))
            {
                var gestureItems = JSON.DecodeFrom<Dictionary<string, List<GestureItem>>>(reader);
                return new GestureItemSet(gestureItems);
            }
        }

        /// <summary>Save gesture info to file using json format</summary>
        public static void ToFile(GestureItemSet gestureItemSet, string fileName, bool formatted)
        {
            // FileMode.Create truncates an existing file, and FileShare.None keeps others from
            // opening it while writing.
            using (Stream strm = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan))
            using (TextWriter writer = new StreamWriter(strm, Encoding.UTF8, BUFFER_SIZE, true))
            {
                var options = new OutputOptions {UseExtensions = false};

                if (formatted)
                    JSON.EncodeToFormated(gestureItemSet._gestureList, writer, options);
                else
                    JSON.EncodeTo(gestureItemSet._gestureList, writer, options);
            }
        }

        /// <summary>Update gestures from IEnumerable, only the valid IKeyGesture interfaces will be storage</summary>
        private void _SetGestures(RoutedUICommand command, IEnumerable gestures)
        {
            // Non-KeyGesture entries such as mouse gestures are skipped. If none remain, any
            // existing entry is left unchanged, unlike SetGestures which removes it.
            List<GestureItem> commandGestures = null;

            foreach (object gesture in gestures)
            {
                // All reference gestures must be of the form KeyGesture.
                if (gesture is KeyGesture keyGesture)
                {
                    commandGestures = commandGestures ?? new List<GestureItem>();
                    commandGestures.Add(new GestureItem(keyGesture));
                }
            }

            if (commandGestures == null)
                return;

            _gestureList[command.Name] = commandGestures;
        }
    }
}
