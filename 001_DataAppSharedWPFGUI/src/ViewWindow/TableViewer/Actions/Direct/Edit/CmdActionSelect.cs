using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using WelmeLio.Core.MVVM.Extensions;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Edit
{
    /// <summary>
    /// Select/de-select all cells, according to parameter
    /// </summary>
    public class CmdActionSelect : CmdActionBase
    {
        public CmdActionSelect() : base()
        {
        }

        public override void Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return;
            }

            // A true parameter selects all cells; a missing parameter defaults to false and
            // clears the selection.
            bool select = objParams.GetParameter<bool>(false);
            context.Presenter.SelectAll(select);
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            // Always enabled, so Execute never returns early.
            return true;
        }
    }
}
