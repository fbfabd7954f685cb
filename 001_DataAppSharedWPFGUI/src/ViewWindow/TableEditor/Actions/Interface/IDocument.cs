/*
 * Contract for an open table editor document, exposing its data view and its undo broker and
 * released through Dispose.
 */
using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using System;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface
{
    public interface IDocument : IDisposable
    {
        View DataView { get; }
        ActionUndoBroker UndoBroker { get; }
    }
}
