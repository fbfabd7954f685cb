/*
 * Callback contract through which an object tells its parent that a cleaner model changed.
 */
namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface
{
    public interface IEditCleanerParent
    {
        void CleanerChanged(EditorCleanerModel editorCleanerModel);
    }
}
