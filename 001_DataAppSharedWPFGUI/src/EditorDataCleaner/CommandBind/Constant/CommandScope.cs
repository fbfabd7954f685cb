/*
 * Tells whether a command applies to the whole document or only the selection. Document is zero,
 * the default value.
 */
namespace DataApp.Shared.WPFGUI.EditorDataCleaner.CommandBind.Constant
{
    public enum CommandScope
    {
        Document,
        Selection
    }
}
