/*
 * Grouping mode of an operator: none, by column or by row. None is zero, the default value.
 */
namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Constants
{
    public enum OperatorGroup
    {
        None = 0,
        Column = 1,
        Row = 2,
    }
}
