/*
 * Contract for an editor panel that works on a single clean rule and can be disposed.
 */
using DataApp.Shared.Engine.DataClean.Rules;
using WelmeLio.Core.MVVM.EntityRelationship.Interface;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using System;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    public interface IEditorPanelCleaner : IEditorPanel, IDisposable
    {
        CleanRule_Base Rule { get; }
    }
}
