/*
 * Constructs the table viewer model. It creates the grid model bound to this instance before
 * loading settings. On disposal it sets Parameters to null before base disposal runs, which
 * releases the loaded table.
 */
using System.Windows;
using DataApp.Shared.WPFGUI.Macro;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer
{
    /// <summary>
    /// View model for the Data View Window.
    /// </summary>
    public partial class WindowTableViewerModel : BaseWindowViewModel, IDataPresenter
    {
        #region Construction Zone

        /// <summary>
        /// Create a new instance of the view model.
        /// </summary>
        public WindowTableViewerModel()
        {
            _viewGridModel = new ViewTableGridModel(this);
            SettingsLoad();
        }

        protected override void DisposeObject()
        {
            // The Parameters setter detaches the grid's document, disposes the data document and
            // drops the table and action context. A null value therefore leaves the model empty
            // rather than loading anything.
            Parameters = null;
            base.DisposeObject();
        }
        #endregion
    }
}
