/*
 * Contract for an object that hosts an EditorCleanerModel and exposes it read-only.
 */
namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Interface
{
    public interface IEditCleanerHost
    {
        EditorCleanerModel CleanerModel { get; }
    }
}
