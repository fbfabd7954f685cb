/*
 * Zoom step for the table editor: in, out, or reset.
 */
namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Constant
{
    public enum ZoomDirection
    {
        In,
        Out,
        Reset
    }
}
