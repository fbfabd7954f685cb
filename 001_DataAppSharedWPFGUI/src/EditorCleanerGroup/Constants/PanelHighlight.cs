/*
 * Bit flags for panel highlighting. The values are powers of two, so states can combine; for
 * example, Current|Reference is 5.
 */
using System;

namespace DataApp.Shared.WPFGUI.EditorCleanerGroup.Constants
{
    [Flags]
    public enum PanelHighLight
    {
        None = 0,
        Current = 1,
        HighLight = 2,
        Reference = 4
    }
}
