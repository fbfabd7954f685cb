/*
 * Zoom step for the table viewer, with the same three values as the editor's ZoomDirection.
 */
namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Constant
{
    public enum ZoomDirection
    {
        In,
        Out,
        Reset
    }
}
