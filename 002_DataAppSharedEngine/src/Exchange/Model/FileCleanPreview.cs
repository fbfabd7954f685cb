using System;
using System.Text;
using WelmeLio.Core.Common;
using WelmeLio.Core.Data.Model.Interfaces.StorageList;
using WelmeLio.Core.Encrypt.Hash.FNV;
using DataApp.Shared.Engine.Exchange.Source.Interface;
using DataApp.Shared.Engine.Exchange.Target.Interface;

namespace DataApp.Shared.Engine.Exchange.Model
{
    /// <summary>
    /// The will contain the information about what will happen when a combination of source and target are 
    /// used in a clean operation
    /// This is a shared object only and has no connection to the database directly
    /// </summary>
    public class FileCleanPreview : NotificationObject, IListItem<long>
    {
        /// <summary>
        /// Flags values, but the conflict check assigns them one at a time rather than combining
        /// them.
        /// </summary>
        [Flags]
        public enum ConflictState
        {
            Normal = 0,
            SourceIsTarget = 1,
            TargetMultiSource = 2,
        }
        private readonly ISourceDescriptor _sourceDescriptor;
        private readonly ITargetDescriptor _targetDescriptor;
        private ConflictState _conflictState;

        private readonly long _combinedID;
        private readonly DateTime _dateTimeCreated;

        /// <summary>
        /// Used by Clone; keeps the same ID, creation time and conflict state.
        /// </summary>
        private FileCleanPreview(FileCleanPreview objCopy)
        {
            _sourceDescriptor = objCopy._sourceDescriptor;
            _targetDescriptor = objCopy._targetDescriptor;
            _combinedID = objCopy._combinedID;
            _dateTimeCreated = objCopy._dateTimeCreated;
            _conflictState = objCopy._conflictState;
        }

        public FileCleanPreview(ISourceDescriptor sourceDescriptor, ITargetDescriptor targetDescriptor)
        {
            _sourceDescriptor = sourceDescriptor;
            _targetDescriptor = targetDescriptor;

            // Without a target, the ID depends on the source alone; with one, the target's profile
            // and name are added after a ':'.
            if (_targetDescriptor == null)
            {
                // Null parts become empty text, so descriptors that differ only in null fields
                // hash alike.
                _combinedID = GetInt64HashCode($"{_sourceDescriptor?.Instance?.ProfileID}/{_sourceDescriptor?.Location}/{_sourceDescriptor?.Name}");
            }
            else
            {
                _combinedID = GetInt64HashCode($"{_sourceDescriptor?.Instance?.ProfileID}/{_sourceDescriptor?.Location}/{_sourceDescriptor?.Name}:{_targetDescriptor?.Profile?.ProfileID}/{_targetDescriptor?.Name}");
            }

            // Local time of when this object was made, not a time taken from a source.
            _dateTimeCreated = DateTime.Now;
        }
        
        public long ID
        {
            get { return _combinedID; }
        }
 
        public DateTime Created
        {
            get { return _dateTimeCreated; }
        }

        /// <summary>
        /// Source for this clean task for future use
        /// </summary>
        public ISourceDescriptor Source
        {
            get { return _sourceDescriptor; }
        }

        /// <summary>
        /// Target for this clean task for future use
        /// </summary>
        public ITargetDescriptor Target
        {
            get { return _targetDescriptor; }
        }

        public ConflictState StateConflict
        {
            get { return _conflictState; }
            set { this.SetAndNotify(ref _conflictState, value); }
        }

        public string DisplayName
        {
            get
            {
                // Target is not allowed to be empty - display source name
                if (_targetDescriptor != null)
                {
                    return _targetDescriptor.Name;
                }

                // Throws if the source is null as well.
                return _sourceDescriptor.Name;
            }
        }

        /// <summary>
        /// Have a target and not the place holder
        /// </summary>
        public bool HaveTarget
        {
            get { return _targetDescriptor != null; }
        }

        public string SourceName
        {
            get { return _sourceDescriptor.Name; }
        }

        public string SourceLocation
        {
            get { return _sourceDescriptor.Location; }
        }

        public string TargetName
        {
            get
            {
                if (_targetDescriptor != null)
                {
                    return _targetDescriptor.Name;
                }

                // Placeholder text shown when there is no target.
                return "[No Target]";
            }
        }

        public string TargetLocation
        {
            get
            {
                if (_targetDescriptor != null)
                {
                    return _targetDescriptor.Location;
                }

                return string.Empty;
            }
        }

        /// <summary>
        /// Create a completly new copy with nothing attached to it
        /// </summary>
        /// <returns></returns>
        public FileCleanPreview Clone()
        {
            // Shares the same source and target descriptor objects; only the preview itself is
            // new.
            return new FileCleanPreview( this);
        }

        /// <summary>
        /// Compute a basic hash code (fnv1a) to give some 'uniqueness'
        /// Use 64bit space and return it as an Int64 position
        /// </summary>
        /// <param name="strText"></param>
        /// <returns></returns>
        private long GetInt64HashCode(string strText)
        {
            // Empty or null text gives ID 0.
            long hash = 0;
            if (!string.IsNullOrEmpty(strText))
            {
                var hasher = new FNV1a(64);
                // The input is hashed as UTF-16 bytes, so IDs change if the encoding here changes.
                byte[] bData = Encoding.Unicode.GetBytes(strText);
                // The first 8 bytes of the 64-bit hash are read as a signed value, so IDs can be
                // negative.
                hash = BitConverter.ToInt64(hasher.ComputeHash(bData), 0);
            }

            return hash;
        }
    }
}
