/*
 * Enumerates the change kinds a cleaner change can carry, including a BatchComplete marker.
 */
namespace DataApp.Shared.Engine.DataClean.Events
{
    public enum CleanerChangeAction
    {
        Added,
        Changing,
        Changed,
        Removed,
        Moved,
        BatchComplete
    }
}
