namespace DataApp.Shared.WPFGUI.Controls.Interface
{
    /// <summary>
    /// This interface defines what happens to update focus states for controls.
    /// </summary>
    public interface IFocusableElement
    {
        void UpdateFocus();
    }
}
