using DataApp.Shared.WPFGUI.EditorCleanerGroup;

namespace DataApp.Shared.WPFGUI.Shared.Interface
{
    // Interface to pass between editor tool and editor clean control 
    public interface IEditCleanerHost
    {
        /// <summary>
        /// The cleaner model shared between the editor tool and the clean control.
        /// </summary>
        EditorCleanerModel CleanerModel { get; }
    }
}
