/*
 * Enumerates column operator kinds, numbered implicitly from Add at 0 to Update at 6.
 */
namespace DataApp.Shared.Engine.DataClean.Constant
{
    public enum RuleTypeOperatorColumn
    {
        Add, 
        Move,
        Delete,
        Split,
        Merge,
        Copy,
        Update
    }
}
