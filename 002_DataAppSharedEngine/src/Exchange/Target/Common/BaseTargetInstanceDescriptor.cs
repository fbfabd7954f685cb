/*
 * Holds per-instance target settings: an optional profile ID, a SplitFile flag and an optional
 * split row selector ID, all freely settable.
 */
namespace DataApp.Shared.Engine.Exchange.Target.Common
{
    public abstract class BaseTargetInstanceDescriptor : Interface.ITargetInstanceDescriptor
    {
        private System.Nullable<System.Guid> _profileID;
        
        public System.Nullable<System.Guid> ProfileID
        {
            get => _profileID;
            set => _profileID = value;
        }
        
        private bool _splitFile;

        public bool SplitFile
        {
            get => _splitFile;
            set => _splitFile = value;
        }
        
        /// <summary>
        /// ProfileID starts null, but this starts with a value, so HasValue is true until it is set
        /// to null.
        /// </summary>
        private System.Nullable<System.Guid> _splitRowSelectorID = System.Guid.Empty;

        public System.Nullable<System.Guid> SplitRowSelectorID
        {
            get => _splitRowSelectorID;
            set => _splitRowSelectorID = value;
        }
    }
}
