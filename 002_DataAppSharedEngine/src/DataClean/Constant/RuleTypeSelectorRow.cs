/*
 * Enumerates row selector kinds, numbered implicitly from All at 0 to Header at 4.
 */
namespace DataApp.Shared.Engine.DataClean.Constant
{
    public enum RuleTypeSelectorRow
    {
        All, 
        Empty, 
        Range,
        Filter,
        Header
    }
}
