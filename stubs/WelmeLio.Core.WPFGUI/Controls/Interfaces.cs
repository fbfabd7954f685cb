// Stand-in for the vendor framework WelmeLio.Core.WPFGUI (not available): an element that moves
// the keyboard focus to its main input when asked.
namespace WelmeLio.Core.WPFGUI.Extensions.Interface
{
    public interface IFocusableElement
    {
        void UpdateFocus();
    }
}
