/*
 * Viewer counterpart of the editor's command action. It has no structure or configuration flags,
 * and Execute returns nothing instead of an ActionCapture.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface
{
    public interface ICommandAction
    {
        bool RefreshClipboard { get; }
        RefreshFlags RefreshFlags { get; }
        string ResultMessage { get; }

        void Execute(ActionContext context, object objParams);
    }
}
