/*
 * Bit flags for what the table editor refreshes after an action. The values are powers of two, so
 * 1|4 gives 5 for a structure change plus a configuration refresh.
 */
using System;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant
{
    [Flags]
    public enum RefreshFlags
    {
        None = 0,
        StructureChange = 1,
        RefreshClipboard = 2,
        RefreshConfiguration = 4
    }
}
