using System.Windows;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Model;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.MVVM;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Interfaces;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer
{
    public partial class WindowTableViewerModel
    {
        #region Construction Zone

        /// <summary>
        /// The view-editing document loaded into the window.
        /// </summary>
        private DataDocument _dataDocument;

        /// <summary>
        /// The docuemnt's action context instance.
        /// </summary>
        private ActionContext _actionContext;
        #endregion
    }
}
