/*
 * Enumerates rule classes: None, selectors for columns or rows, and operators on columns, rows or
 * cells.
 */
namespace DataApp.Shared.Engine.DataClean.Constant
{
    public enum RuleClass
    {
        None,
        SelectorColumn,
        SelectorRow,
        OperatorColumn,
        OperatorRow,
        OperatorCell
    }
}
