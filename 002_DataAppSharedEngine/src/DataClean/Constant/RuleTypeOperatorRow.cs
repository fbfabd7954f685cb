/*
 * Enumerates row operator kinds: Add is 0, Delete is 1 and Split is 2.
 */
namespace DataApp.Shared.Engine.DataClean.Constant
{
    public enum RuleTypeOperatorRow
    {
        Add,
        Delete,
        Split
    }
}
