/*
 * Viewer refresh flags. Unlike the editor's version, only the clipboard refresh exists, and it has
 * the value 1 instead of 2.
 */
using System;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Constant
{
    [Flags]
    public enum RefreshFlags
    {
        None = 0,
        RefreshClipboard = 1,
    }
}
