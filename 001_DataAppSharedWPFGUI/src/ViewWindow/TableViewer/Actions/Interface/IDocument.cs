/*
 * Viewer document contract: it exposes only the data view, with no undo broker, and can be
 * disposed.
 */
using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface
{
    public interface IDocument : IDisposable
    {
        View DataView { get; }
    }
}
