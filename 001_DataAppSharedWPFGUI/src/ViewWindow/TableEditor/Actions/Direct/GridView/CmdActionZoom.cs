/*
 * Zooms the grid by changing the presenter's font size in one-point steps, then auto-sizing all
 * columns. The ZoomDirection parameter defaults to Reset. In adds one point, Out subtracts one,
 * and any other direction sets the size to 12. CanExecute keeps sizes within 6 to 20 by refusing
 * In at 20 or more and Out at 6 or less. For example, from 19 In gives 20, and In is then
 * disabled. Reset is refused at exactly 12. Execute returns null, so zoom creates no undo entry.
 */
using System.Windows;
using WelmeLio.Core.MVVM.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Views;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Capture.Interface;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Shared;
using WelmeLio.ApplicationCore.WPF.Helper;
using DataApp.Shared.Engine.ExchangeEdit.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Constant;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.GridView
{
    public class CmdActionZoom : CmdActionBase
    {
        #region Construction

        public CmdActionZoom()
        {
        }

        #endregion

        #region Execution

        public override ActionCapture Execute(ActionContext context, object objParams)
        {
            if (!CanExecute(context, objParams))
            {
                return null;
            }

            ZoomDirection zd = objParams.GetParameter<ZoomDirection>(ZoomDirection.Reset);
            // 12 is the reset size. It is kept for Reset and for any direction the switch does not
            // list.
            double dFontSize = 12;

            switch (zd)
            {
                case ZoomDirection.In:
                    dFontSize = context.Presenter.GetFontSize() + 1;
                    break;

                case ZoomDirection.Out:
                    dFontSize = context.Presenter.GetFontSize() - 1;
                    break;

                default:
                    break;
            }

            context.Presenter.SetFontSize(dFontSize);
            // Columns are re-measured after the font change so their widths follow the new text
            // size.
            context.Presenter.AutoSizeAll(true);

            return null;
        }

        public static bool CanExecute(ActionContext context, object objParams)
        {
            // Uses the same Reset default as Execute, so a bare call tests the reset case in both
            // methods.
            ZoomDirection zd = objParams.GetParameter<ZoomDirection>(ZoomDirection.Reset);

            switch (zd)
            {
                case ZoomDirection.In:
                    // The bounds apply to the size before the step. A start at 20.5 is refused for
                    // In, while a start of 5.5 would still allow In.
                    if (context.Presenter.GetFontSize() >= 20)
                    {
                        return false;
                    }
                    break;

                case ZoomDirection.Out:
                    if (context.Presenter.GetFontSize() <= 6)
                    {
                        return false;
                    }
                    break;

                case ZoomDirection.Reset:
                    // Reset is disabled when the size is already the reset size, 12.
                    if (context.Presenter.GetFontSize() == 12)
                    {
                        return false;
                    }
                    break;
            }

            // Directions without a case are always allowed.
            return true;
        }

        #endregion

        #region Methods

        #endregion
    }
}
