namespace DataApp.Shared.WPFGUI.Shared.Interface
{
    // Interface for a container of pages to call
    //
    public interface IStreamPageContainer
    {
        void CleanerChanged(IStreamPage sender);
        /// <summary>
        /// Saving and Closing return a bool, unlike the Changed and Saved notifications.
        /// </summary>
        bool CleanerSaving(IStreamPage sender);
        void CleanerSaved(IStreamPage sender);
        bool CleanerClosing(IStreamPage sender);
    }
}
