/*
 * Multi-rule counterpart of IEditorPanelCleaner: the panel exposes an array of clean rules instead
 * of one, and can likewise be disposed.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using System;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    public interface IEditorPanelCleanerMulti : IEditorPanel, IDisposable
    {
        CleanRule_Base[] Rules { get; }
    }
}
