/*
 * Observable, indexed list of CleanerCommand items. It keeps each item's owner and ordinal in step
 * with the item's position. It can be saved to and loaded from a JSON file. The
 * OnCollectionChanged overrides attach or detach the affected items and renumber from the first
 * index that shifted. Clone, SetFromCopy and the private copy constructor build a new
 * CleanerCommand for each item, because a command tracks a single owner. Change tracking relies on
 * the base ChangeCount.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Text;

using CollectionChangeAction = WelmeLio.Core.Collections.Events.CollectionChangeAction;
using WelmeLio.Core.Collections;
using WelmeLio.Core.Text.Serialisation.JSON;
using WelmeLio.Core.Text.Serialisation.JSON.Output;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind
{
    public class CleanerCommandCollection : SyncableIndexedNotify<CleanerCommand>
    {
        const int BUFFER_SIZE = 16384;

        public CleanerCommandCollection()
            : base()
        {
        }

        private CleanerCommandCollection(CleanerCommandCollection ccCopy)
            : base()
        {
            foreach (CleanerCommand command in ccCopy)
            {
                // Each item is copied, so the source collection keeps its own instances, owners
                // and gesture handlers.
                base.Add(new CleanerCommand(command));
            }
        }


        public CleanerCommand Add()
        {
            CleanerCommand command = new CleanerCommand();
            base.Add(command);
            return command;
        }

        public void SetFromCopy(IEnumerable<CleanerCommand> enumCopy)
        {
            // Clearing first means the result holds only copies of enumCopy's items.
            this.Clear();

            foreach (CleanerCommand enumItem in enumCopy)
            {
                base.Add(new CleanerCommand(enumItem));
            }
        }

        public bool HasChanged()
        {
            return this.ChangeCount > 0;
        }

        public bool ResetChanged()
        {
            // The result tells whether ChangeCountReset returned a positive count.
            return this.ChangeCountReset() > 0;
        }

        public CleanerCommandCollection Clone()
        {
            return new CleanerCommandCollection(this);
        }

        public IEnumerable<CleanerCommand> ValidCommands()
        {
            // This is evaluated lazily. Each item's file check runs when the result is enumerated,
            // not when this method is called.
            return this.Where(item => item.IsValid);
        }

        public void RemoveInvalid()
        {
            // Every item whose cleaner file does not exist at call time is removed.
            this.Remove(item => item.IsValid == false);
        }

        public static CleanerCommandCollection FromFile(string fileName)
        {
            // The file is opened read-only while still letting others read it. BUFFER_SIZE sizes
            // both the file buffer and the reader buffer.
            using (Stream stream = new FileStream(fileName, FileMode.Open, FileAccess.Read, FileShare.Read, BUFFER_SIZE, FileOptions.SequentialScan))
            {
                // The reader is told to leave the stream open. The outer using block still
                // disposes the stream.
                using (TextReader reader = new StreamReader(stream, Encoding.UTF8, false, BUFFER_SIZE, true))
                {
                    CleanerCommandCollection commands = new CleanerCommandCollection();
                    List<CleanerCommand> commandList = JSON.DecodeFrom<List<CleanerCommand>>(reader);
                    commands.Load(commandList);

                    return commands;
                }
            }
        }

        public static void ToFile(CleanerCommandCollection cleanerCommandCollection, string fileName, bool formatted)
        {
            // FileMode.Create creates the file or truncates an existing one. FileShare.None blocks
            // other access while the file is written.
            using (Stream stream = new FileStream(fileName, FileMode.Create, FileAccess.Write, FileShare.None, BUFFER_SIZE, FileOptions.SequentialScan))
            {
                using (TextWriter writer = new StreamWriter(stream, Encoding.UTF8, BUFFER_SIZE, true))
                {
                    // The formatted argument controls FormatOutput, and JSON extensions are always
                    // switched off.
                    OutputOptions options = new OutputOptions
                    {
                        UseExtensions = false,
                        FormatOutput = formatted
                    };

                    List<CleanerCommand> commandList = cleanerCommandCollection.ToList();
                    JSON.EncodeTo(commandList, writer, options);
                }
            }
        }

        internal void FirePropertyChanged(CleanerCommand cleanerCommand, PropertyChangedEventArgs e)
        {
            // A command's gesture change is sent through the base item-change handling as if the
            // command itself had changed.
            this.Item_PropertyChanged(cleanerCommand, e);
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex)
        {
            switch (changeAction)
            {
                case CollectionChangeAction.Add:

                    this[intIndex].SetOwner(this);
                    // Later items are renumbered because an insert shifts them. Example: inserting
                    // at index 2 into five items gives six, and items 2 to 5 get ordinals 2 to 5.
                    _UpdateOrdinals(intIndex);
                    break;

                case CollectionChangeAction.Remove:
                    this[intIndex].SetOwner(null);
                    // The item at intIndex is treated as the one leaving. Each later item gets the
                    // ordinal it will hold once it is gone. Example: removing index 1 of 4 gives
                    // items 2 and 3 ordinals 1 and 2.
                    for (int n = intIndex + 1; n < this.Count; n++)
                    {
                        this[n].Ordinal = n - 1;
                    }
                    break;

                case CollectionChangeAction.Clear:

                    // Every item still present when the clear is reported is detached.
                    for (int n = 0; n < this.Count; n++)
                    {
                        this[n].SetOwner(null);
                    }
                    break;

                case CollectionChangeAction.Reset:
                    // SetOwner does nothing for items already owned here and does not reset their
                    // ordinal. The renumbering from 0 that follows covers every item.
                    for (int n = 0; n < this.Count; n++)
                    {
                        this[n].SetOwner(this);
                    }
                    _UpdateOrdinals(0);
                    break;

                case CollectionChangeAction.RemoveAll:
                    _UpdateOrdinals(intIndex);
                    break;
            }
            base.OnCollectionChanged(changeAction, intIndex);
        }

        protected override void OnCollectionChanged(CollectionChangeAction changeAction, int intIndex, int intOtherIndex)
        {
            if (changeAction == CollectionChangeAction.Replace)
            {
                // Renumbering starts at the lower of the two indexes. Example: indexes 4 and 1
                // renumber from 1 onward.
                _UpdateOrdinals(Math.Min(intIndex, intOtherIndex));
            }
            base.OnCollectionChanged(changeAction, intIndex, intOtherIndex);
        }

        private void _UpdateOrdinals(int intStart)
        {
            for (int n = intStart; n < this.Count; n++)
            {
                this[n].Ordinal = n;
            }
        }
    }
}
