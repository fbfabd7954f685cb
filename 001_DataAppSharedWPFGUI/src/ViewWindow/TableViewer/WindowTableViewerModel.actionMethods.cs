using System.Windows.Input;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.Edit;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Direct.GridView;
using DataApp.Shared.WPFGUI.ViewWindow.TableViewer.Actions.Interface;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableViewer
{
    public partial class WindowTableViewerModel
    {
        #region Commands

        #region Copy

        /// <summary>
        /// The relay command for save-as the stream.
        /// </summary>
        public RelayCommand CommandSaveAs
        {
            // Every command is created lazily on first access and cached, so bindings that query
            // it repeatedly always get the same instance.
            get { return _relayCmdSaveAs ?? (_relayCmdSaveAs = new RelayCommand(ActionSaveAs, ActionCanSaveAs)); }
        }
        private RelayCommand _relayCmdSaveAs;

        /// <summary>
        /// Perform the save-as command.
        /// </summary>
        private void ActionSaveAs(object objParams)
        {
            // The after-save step, which resets the dirty flag and refreshes the title, only runs
            // when the save reports success.
            if (Document_SaveAs())
            {
                Document_AfterSave();
            }
        }

        /// <summary>
        /// Determine if the save-as command can execute.
        /// </summary>
        private bool ActionCanSaveAs(object objParams)
        {
            // Save is only available when the parameters supply a SaveFunction. Before Parameters
            // is set this returns false.
            return _tableViewerParams?.SaveFunction != null;
        }

        /// <summary>
        /// The relay command for copy/cut/etc....
        /// </summary>
        public RelayCommand CommandCopy
        {
            get { return _relayCmdCopy ?? (_relayCmdCopy = new RelayCommand(ActionCopy, ActionCanCopy)); }
        }
        private RelayCommand _relayCmdCopy;

        /// <summary>
        /// Perform the copy command.
        /// </summary>
        private void ActionCopy(object objParam)
        {
            // Throws NullReferenceException if it runs before Parameters is set, because
            // Configuration is read from _tableViewerParams. Normally ActionCanCopy gates this
            // through the shared action context.
            ProcessCommandAction(new CmdActionCopy() { DefaultFormat = _tableViewerParams.Configuration }, objParam);
        }

        /// <summary>
        /// Determine if the copy command can execute.
        /// </summary>
        private bool ActionCanCopy(object objParam)
        {
            // Each CanExecute delegates to the action type's static check with the current
            // context, which is null while no data source is loaded.
            return CmdActionCopy.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// The relay command to copy as HTML.
        /// </summary>
        public RelayCommand CommandCopyHTML
        {
            get { return _relayCmdCopyHTML ?? (_relayCmdCopyHTML = new RelayCommand(ActionCopyHTML, ActionCanCopyHTML)); }
        }
        private RelayCommand _relayCmdCopyHTML;

        /// <summary>
        /// Perform the copy as HTML command.
        /// </summary>
        private void ActionCopyHTML(object objParam)
        {
            ProcessCommandAction(new CmdActionCopyHTML(), objParam);
        }

        /// <summary>
        /// Determine if the copy as HTML command can execute.
        /// </summary>
        private bool ActionCanCopyHTML(object objParam)
        {
            return CmdActionCopyHTML.CanExecute(_actionContext, objParam);
        }
        #endregion

        #region Sort Rows

        /// <summary>
        /// The relay command for rows sort.
        /// </summary>
        public System.Windows.Input.ICommand CommandRowsSort
        {
            get { return _relayCmdRowsSort ?? (_relayCmdRowsSort = new RelayCommand(ActionRowsSort, ActionCanRowsSort)); }
        }
        private RelayCommand _relayCmdRowsSort;

        /// <summary>
        /// Perform the rows sort command.
        /// </summary>
        private void ActionRowsSort(object objParam)
        {
            ProcessCommandAction(new CmdActionRowsSort(), objParam);
        }

        /// <summary>
        /// Determine if the rows sort can execute.
        /// </summary>
        private bool ActionCanRowsSort(object objParam)
        {
            return CmdActionRowsSort.CanExecute(_actionContext, objParam);
        }
        #endregion

        #region Auto Size Column Widths

        /// <summary>
        /// The relay command for columns widths.
        /// </summary>
        public System.Windows.Input.ICommand CommandAutoSizeColumnWidth
        {
            get { return _relayCmdAutoSizeColumnWidth ?? (_relayCmdAutoSizeColumnWidth = new RelayCommand(ActionAutoSizeColumnWidth, ActionCanAutoSizeColumnWidth)); }
        }
        private RelayCommand _relayCmdAutoSizeColumnWidth;

        /// <summary>
        /// Perform the columns widths command.
        /// </summary>
        private void ActionAutoSizeColumnWidth(object objParam)
        {
            ProcessCommandAction(new CmdActionAutoSizeColumnWidth(), objParam);
        }

        /// <summary>
        /// Determine if the columns widths can execute.
        /// </summary>
        private bool ActionCanAutoSizeColumnWidth(object objParam)
        {
            return CmdActionAutoSizeColumnWidth.CanExecute(_actionContext, objParam);
        }
        #endregion

        #region Zoom 

        /// <summary>
        /// The relay command for zoom.
        /// </summary>
        public System.Windows.Input.ICommand CommandZoom
        {
            get { return _relayCmdZoom ?? (_relayCmdZoom = new RelayCommand(ActionZoom, ActionCanZoom)); }
        }
        private RelayCommand _relayCmdZoom;

        /// <summary>
        /// Perform the zoom command.
        /// </summary>
        private void ActionZoom(object objParam)
        {
            ProcessCommandAction(new CmdActionZoom(), objParam);
        }

        /// <summary>
        /// Determine if the zoom can execute.
        /// </summary>
        private bool ActionCanZoom(object objParam)
        {
            return CmdActionZoom.CanExecute(_actionContext, objParam);
        }
        #endregion

        #region Select 

        /// <summary>
        /// The relay command for select.
        /// </summary>
        public System.Windows.Input.ICommand CommandSelect
        {
            get { return _relayCmdSelect ?? (_relayCmdSelect = new RelayCommand(ActionSelect, ActionCanSelect)); }
        }
        private RelayCommand _relayCmdSelect;

        /// <summary>
        /// Perform the select command.
        /// </summary>
        private void ActionSelect(object objParam)
        {
            ProcessCommandAction(new CmdActionSelect(), objParam);
        }

        /// <summary>
        /// Determine if the select can execute.
        /// </summary>
        private bool ActionCanSelect(object objParam)
        {
            return CmdActionSelect.CanExecute(_actionContext, objParam);
        }
        #endregion

        #endregion

        #region Private Helpers

        /// <summary>
        /// Process the command action and refresh the application.
        /// </summary>
        public void ProcessCommandAction(ICommandAction commandAction, object objParam)
        {
            //
            // Run Command
            //
            try
            {
                // The finally block restores the cursor even when the action throws. The redraw
                // below is skipped in that case, because the exception propagates.
                Mouse.OverrideCursor = Cursors.Wait;
                commandAction.Execute(_actionContext, objParam);
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            //
            // Refresh display
            //
            _viewGridModel.InvalidateAll();
            // Only actions that flag RefreshClipboard trigger a clipboard re-check, which avoids
            // that work for actions such as zoom or select.
            if (commandAction.RefreshClipboard)
            {
                Macro.ClipboardManager.CheckClipboardData();
            }
        }

        /// <summary>
        /// Assign values after a document is loaded.
        /// </summary>
        private void _Document_AfterLoad()
        {
            // Scheduled through the dispatcher by the Parameters setter, so it runs after the new
            // document is attached. The grid model may be null here, which is why it is
            // null-checked.
            Application_UpdateTitle();
            // False sizes columns to fit only the visible columns, as described on AutoSizeAll.
            _viewGridModel?.AutoSizeColumns(false);
            _viewGridModel?.InvalidateAll();
        }

        /// <summary>
        /// Update the title based on the current document and application state.
        /// </summary>
        private void Application_UpdateTitle()
        {
            // An empty or missing table name falls back to "Data Table".
            var documentTitle = _tableViewerParams?.TableName;
            if (string.IsNullOrEmpty(documentTitle))
            {
                documentTitle = "Data Table";
            }

            InstanceTitle = WelmeLio.ApplicationCore.WPF.Helper.TitleHelper.MakeFileTitle("Grid Workbench", documentTitle, false);
        }
        #endregion

        #region Document Saves/Loads

        /// <summary>
        /// Check unsaved data and confirm if the document should be closed.
        /// </summary>
        private bool Document_ConfirmClose()
        {
            // Allow closing
            return true;
        }

        /// <summary>
        /// Perform a save-as for the file.
        /// </summary>
        private bool Document_SaveAs()
        {
            // Returns false with no side effects when there is no save function or no document.
            // Callers then skip the after-save work.
            if (_tableViewerParams?.SaveFunction == null)
            {
                return false;
            }

            if (_dataDocument == null)
            {
                return false;
            }

            // SaveComplete is only called on the document when SaveTable reports success.
            if (_tableViewerParams.SaveTable(_viewGridModel.DataSource))
            {
                _dataDocument.SaveComplete();
                return true;
            }

            return false;
        }

        /// <summary>
        /// After the document has been save perform associated actions.
        /// </summary>
        private void Document_AfterSave()
        {
            // Clears the table's dirty flag, then rebuilds the title.
            _ViewTable.ResetDirty();
            Application_UpdateTitle();
        }
        #endregion

        #region Application Saves/Loads

        /// <summary>
        /// Load the application's settings.
        /// </summary>
        private void SettingsLoad()
        {
        }

        /// <summary>
        /// Save the application's settings.
        /// </summary>
        private void SettingsSave()
        {
        }
        #endregion

    }
}
