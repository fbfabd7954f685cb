/*
 * A bindable command entry that points to a cleaner file. It holds a command name, the cleaner
 * file path, a scope, a gesture and its ordinal within an owning CleanerCommandCollection. The
 * collection calls SetOwner when the command joins or leaves it, and it assigns Ordinal. While the
 * command is owned, gesture property changes are forwarded to the owner's FirePropertyChanged.
 * DisplayName comes from CommandName, or else the file name, and is cached until FileName or
 * CommandName changes. IsValid checks on every read whether the cleaner file exists.
 */
using System;
using System.ComponentModel;
using System.Xml.Serialization;

using WelmeLio.Core.Common;
using WelmeLio.Core.WPFGUI.Command.GestureStorage;

using DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind.Constant;
using System.IO;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind
{
    public class CleanerCommand : NotificationObject
    {
        CleanerCommandCollection _owner;

        private string _commandName;
        private string _cleanerFileName;
        private CommandScope _commandScope;
        private GestureItem _gestureItem;

        /// <summary>
        /// -1 means the command has no position. SetOwner resets the ordinal to -1 on every owner
        /// change, and the collection then assigns the real index.
        /// </summary>
        private int _nOrdinal = -1;
        
        private string _cachedDisplayName = null;

        public CleanerCommand()
        {
            _gestureItem = new GestureItem();
        }

        /// <summary>
        /// The gesture is rebuilt as a new GestureItem from the source, so the copy never shares
        /// the source's instance. The owner is not copied and no handler is hooked, so the copy
        /// stays unowned until a collection adds it.
        /// </summary>
        internal CleanerCommand(CleanerCommand source)
        {
            _commandName = source._commandName;
            _cleanerFileName = source._cleanerFileName;
            _commandScope = source._commandScope;
            _gestureItem = new GestureItem(source._gestureItem);

            _nOrdinal = source._nOrdinal;
        }


        [XmlIgnore]
        internal CleanerCommandCollection Owner
        {
            get
            {
                return _owner;
            }
        }

        public string DisplayName
        {
            get
            {
                return this.GetDisplayName();
            }
        }

        public string CommandName
        {
            get
            {
                return _commandName;
            }
            set
            {
                if (this.SetAndNotify(ref _commandName, value, nameof(CommandName)))
                {
                    // A non-empty CommandName overrides the file-based name. The cache is cleared
                    // and DisplayName is announced so bindings read it again.
                    _cachedDisplayName = null;
                    this.RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }

        public string FileName
        {
            get
            {
                return _cleanerFileName;
            }
            set
            {
                if (this.SetAndNotify(ref _cleanerFileName, value, nameof(FileName)))
                {
                    _cachedDisplayName = null;

                    this.RaisePropertyChanged(nameof(DisplayName));
                    // IsValid depends on the path, so bindings are told to read it again.
                    this.RaisePropertyChanged(nameof(IsValid));
                }
            }
        }

        public CommandScope Scope
        {
            get
            {
                return _commandScope;
            }
            set
            {
                this.SetAndNotify(ref _commandScope, value, nameof(Scope));
            }
        }

        public GestureItem Gesture
        {
            get
            {
                return _gestureItem;
            }
        }


        /// <summary>
        /// XmlIgnore makes XmlSerializer skip this property. The value is the item's position in
        /// its owning collection.
        /// </summary>
        [XmlIgnore]
        public int Ordinal
        {
            get
            {
                return _nOrdinal;
            }
            internal set
            {
                // Notices are raised only on a real change. DisplayName is announced together with
                // Ordinal.
                if (_nOrdinal != value)
                {
                    _nOrdinal = value;
                    this.RaisePropertyChanged(nameof(Ordinal));
                    this.RaisePropertyChanged(nameof(DisplayName));
                }
            }
        }

        [XmlIgnore]
        public bool IsValid
        {
            get
            {
                // The file system is checked anew on every read. File.Exists returns false for a
                // null or empty path, so a newly created command reads as invalid.
                return this.CleanerExists();
            }
        }

        public CleanerCommand Clone()
        {
            return new CleanerCommand(this);
        }

        public void Reset()
        {
            // After Reset, Gesture returns a fresh, empty gesture that stays hooked while owned.
            if (_owner != null)
            {
                // The old gesture is unhooked before it is replaced, so it stops forwarding
                // changes to the owner.
                _gestureItem.PropertyChanged -= new PropertyChangedEventHandler(_gestureItem_PropertyChanged);
            }
            _gestureItem = new GestureItem();
            if (_owner != null)
            {
                _gestureItem.PropertyChanged += new PropertyChangedEventHandler(_gestureItem_PropertyChanged);
            }
            _cleanerFileName = string.Empty;
        }

        public bool CleanerExists()
        {
            return File.Exists(_cleanerFileName);
        }


        internal void SetOwner(CleanerCommandCollection value)
        {
            // The equality check stops a repeated SetOwner with the same owner from subscribing
            // the handler twice.
            if (object.Equals(_owner, value) == false)
            {
                if (_owner != null)
                {
                    _gestureItem.PropertyChanged -= new PropertyChangedEventHandler(_gestureItem_PropertyChanged);
                }

                _owner = value;
                _nOrdinal = -1;

                if (_owner != null)
                {
                    _gestureItem.PropertyChanged += new PropertyChangedEventHandler(_gestureItem_PropertyChanged);
                }
            }
        }

        private void _gestureItem_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // The handler is only hooked while _owner is non-null, so _owner is always set when
            // this runs.
            _owner.FirePropertyChanged(this, e);
        }

        /// <summary>
        /// Example: with CommandName empty and FileName "rules/trim.clean", the result is "trim".
        /// With both empty, the result is "No Name".
        /// </summary>
        private string GetDisplayName()
        {
            // A non-empty CommandName is returned directly and is never cached.
            if (string.IsNullOrEmpty(_commandName) == false)
            {
                return _commandName;
            }

            if (_cachedDisplayName != null)
            {
                return _cachedDisplayName;
            }

            // "No Name" is stored first. If GetFileNameWithoutExtension throws, that value stays
            // cached.
            _cachedDisplayName = "No Name";

            if (string.IsNullOrEmpty(_cleanerFileName) == false)
            {
                try
                {
                    _cachedDisplayName = Path.GetFileNameWithoutExtension(_cleanerFileName);
                }
                catch
                {
                }
            }
            return _cachedDisplayName;
        }
    }
}
