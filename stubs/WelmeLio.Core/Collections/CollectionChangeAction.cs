// Stand-in for the vendor framework WelmeLio.Core (not available): kinds of change a notifying list reports.
namespace WelmeLio.Core.Collections.Events
{
    public enum CollectionChangeAction
    {
        Add,
        Insert,
        Remove,
        RemoveAll,
        Replace,
        ChangeItem,
        Mutate,
        Move,
        Exchange,
        Clear,
        ClearMemory,
        Reset
    }
}
