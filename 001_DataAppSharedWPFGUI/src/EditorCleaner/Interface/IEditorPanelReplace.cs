/*
 * Lets a caller switch a panel's replace part on or off through a settable flag.
 */
namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    public interface IEditorPanelReplace
    {
        bool ShowReplace { get; set; }
    }
}
