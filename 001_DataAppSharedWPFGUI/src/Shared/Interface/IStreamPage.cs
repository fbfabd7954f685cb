using System;

namespace DataApp.Shared.WPFGUI.Shared.Interface
{
    // Interface that document and edit windows implement
    // to work together with app.
    //
    public interface IStreamPage : IDisposable
    {
        string Class { get; }
        string Title { get; }
        string Name { get; }
        /// <summary>
        /// Nullable because a page may have no backing file, so use Name for display.
        /// </summary>
        string? FileName { get; }
        bool ShowClose { get; }

        void UpdateTitle();
        void ShowGuide();

        // Common functions
        bool Document_HasChanged();
        /// <summary>
        /// The save methods return a bool, and each has a matching Can check.
        /// </summary>
        bool Document_Save();
        bool Document_CanSave();
        bool Document_SaveAs();
        bool Document_CanSaveAs();
        void Document_Close();
    }
}
