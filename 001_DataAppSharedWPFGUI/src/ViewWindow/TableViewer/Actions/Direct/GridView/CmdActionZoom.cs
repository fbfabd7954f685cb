/*
 * Changes the grid font size in one-point steps and then auto-sizes all columns again. Execute
 * reads a ZoomDirection from the parameters and computes the new size from the presenter's current
 * size, or uses 12.0 for Reset. CanExecute bounds the steps: In is allowed only below 20, Out only
 * above 6, and Reset only when the size is not already 12.
 */
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Constant;
using WelmeLio.Core.MVVM.Extensions;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.GridView
{
    public class CmdActionZoom : CmdActionBase
    {
        public CmdActionZoom() : base()
        {

        }

        public override void Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams)) { return; }

            var direction = objParams.GetParameter(ZoomDirection.Reset);

            // 12.0 is the reset size, and it is also what any direction not listed in the switch
            // ends up applying.
            double fontSize = 12.0;
            switch (direction)
            {
                case ZoomDirection.In:
                    fontSize = context.Presenter.GetFontSize() + 1.0;
                    break;
                case ZoomDirection.Out:
                    fontSize = context.Presenter.GetFontSize() - 1.0;
                    break;
                case ZoomDirection.Reset:
                    break;
            }



            context.Presenter.SetFontSize(fontSize);
            // Columns are auto-sized again after every size change, including Reset.
            context.Presenter.AutoSizeAll(true);

        }


        public static bool CanExecute(ActionContext context, object objParams)
        {
            var direction = objParams.GetParameter(ZoomDirection.Reset);

            switch (direction)
            {
                case ZoomDirection.In:
                    // Starting from 12 in whole steps, In can reach 20 (19 < 20 gives 20) and Out
                    // can reach 6 (7 > 6 gives 6).
                    return context.Presenter.GetFontSize() < 20.0;
                case ZoomDirection.Out:
                    return context.Presenter.GetFontSize() > 6.0;
                case ZoomDirection.Reset:
                    return !(context.Presenter.GetFontSize() == 12.0);
            }

            // Directions not listed in the switch are always allowed.
            return true;


        }
    }
}
