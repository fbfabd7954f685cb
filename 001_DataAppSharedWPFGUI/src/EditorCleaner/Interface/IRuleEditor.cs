/*
 * Minimal contract for any editor that exposes the clean rule it holds.
 */
using DataApp.Shared.Engine.DataClean.Rules;

namespace DataApp.Shared.WPFGUI.EditorCleaner.Interface
{
    public interface IRuleEditor
    {
        CleanRule_Base Rule { get; }
    }
}
