/*
 * Contract for a table editor command. Execute runs against an ActionContext with untyped
 * parameters and returns an ActionCapture. The three bool flags, the combined RefreshFlags and
 * ResultMessage describe the outcome.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface
{
    public interface ICommandAction
    {
        bool StructureChange { get; }
        bool RefreshClipboard { get; }
        bool RefreshConfiguration { get; }
        RefreshFlags RefreshFlags { get; }
        string ResultMessage { get; }

        ActionCapture Execute(ActionContext context, object objParams);
    }
}
