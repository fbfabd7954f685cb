/*
 * Placement choices for cells relative to a position: before, after, appended, or written over.
 */
namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Constant
{
    public enum CellPlacement
    {
        BeforePosition,
        AfterPosition,
        Append,
        Overwrite,
        OverwriteTransparent
    }
}
