/*
 * Extension methods that wrap a View in a CleanSource over all of its rows, or over a given row
 * range. The range is clamped to the View's rows. The result is returned as an ICleanSource.
 */
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;

using DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Interface;
using DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Specific;

namespace DataApp.Shared.WPFGUI.EditorDataCleaner.DataCleanContext.Helper
{
    public static class ViewExtensions
    {
        public static ICleanSource CreateSource(this View view)
        {
            return new CleanSource(view);
        }

        public static ICleanSource CreateSource(this View view, int rowStart, int rowEnd)
        {
            return new CleanSource(view, rowStart, rowEnd);
        }
    }
}
