/*
 * Command action that asks the current presenter to run AutoSizeAll(true). Its CanExecute always
 * returns true, so Execute always reaches that single presenter call when the action is processed.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.GridView
{   
    public class CmdActionAutoSizeColumnWidth : CmdActionBase
    {
        public CmdActionAutoSizeColumnWidth():base()
        {
        }

        public override void Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams)) { return; }
            context.Presenter.AutoSizeAll(true);

        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            return true;
        }
    }
}
