/*
 * View model for a table editing window. Assigning Parameters disposes the previous document,
 * wraps the supplied table in a DataDocument and an ActionContext, hands the document to the grid
 * model, and queues a render-priority callback that sets the title and sizes columns. Each UI
 * command is a lazily created RelayCommand: its execute handler builds an action object and routes
 * it through ProcessCommandAction, and its can-execute handler asks that action type's static
 * CanExecute with the current context. ProcessCommandAction runs the action, pushes real changes
 * onto the document's undo stack, refreshes the grid, and updates counts and title.
 */
using System;
using System.Windows;
using System.Windows.Input;
using System.Windows.Threading;
using WelmeLio.Core;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.TextTable.Storage.TextStore;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.Extensions;
using System.Windows.Controls;
using System.Runtime.CompilerServices;
using WelmeLio.Core.Expression;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.WPFGUI.TextEditor.TextGrid.Source;
using WelmeLio.Core.ActionUndoStructure.Interfaces;
using WelmeLio.Core.TextTable.Storage.TextStoreEditable.CellOperation;
using WelmeLio.Core.ActionUndoStructure;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.Core.Architecture.EntityRelationship;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Params;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.EditRow;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.Edit;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Direct.GridView;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Interface;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Actions.Shared;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Model;
using DataApp.Shared.WPFGUI.ViewWindow.TableEditor.Commands;
using DataApp.Shared.WPFGUI.Macro;

namespace DataApp.Shared.WPFGUI.ViewWindow.TableEditor
{
    /// <summary>
    /// The same instance is passed to EditTableGridModel and to each ActionContext, so the grid and
    /// the actions can call back into the selection, navigation and sizing methods below.
    /// </summary>
    public class WindowTableEditorModel : BaseWindowViewModel, 
        Actions.Interface.IDataPresenter
    {
        /// <summary>
        /// Shown until Application_UpdateTitle first runs, which replaces it with a title built
        /// from the table name and the changed flag.
        /// </summary>
        string _strInstanceTitle = "Edit Table";

        /// <summary>
        /// Set only through the Parameters setter; it is reset to null when the model is disposed.
        /// </summary>
        TableEditorParams _tableEditorParams = null;
        Table _editTable = null;

        /// <summary>
        /// Created together with _editTable and _actionContext from the DataSource; disposed and
        /// rebuilt whenever Parameters changes to a different object.
        /// </summary>
        DataDocument _dataDocument = null;
        /// <summary>
        /// Null whenever no table is loaded; every static CanExecute below receives this field
        /// directly, so they see null in that state.
        /// </summary>
        ActionContext? _actionContext = null;

        EditTableGridModel? _viewGridModel = null;
        /// <summary>
        /// Starts as an empty selection, and the Selection setter ignores null, so this field is
        /// never null.
        /// </summary>
        CellSelection _cellSelection = new CellSelection();

        public WindowTableEditorModel() : base()
        {
            // Created before anything else because the Parameters setter dereferences the grid
            // model without a null check.
            _viewGridModel = new EditTableGridModel(this);

            SettingsLoad();
        }

        protected override void DisposeObject()
        {
            // Assigning null runs the Parameters teardown, which detaches the grid and disposes
            // the current DataDocument before the base disposal.
            Parameters = null;

            base.DisposeObject();
        }

        public string InstanceTitle
        {
            get => _strInstanceTitle;
            set => SetAndNotify(ref _strInstanceTitle, value);
        }
          
        public TableEditorParams? Parameters
        {
            get => _tableEditorParams;
            set
            {
                // Skipped when an equal object is assigned again, so re-assigning the same
                // parameters does not discard unsaved edits or the undo history held by the
                // document.
                if(!Equals(_tableEditorParams, value))
                {
                    // The grid is detached first so it never holds a document that is being
                    // disposed.
                    _viewGridModel.Document = null;

                    if (_dataDocument != null)
                    {
                        _dataDocument.Dispose();
                        _dataDocument = null;
                    }
                    // Only the reference is dropped; the table object itself is not disposed here.
                    if(_editTable != null)
                    {
                        _editTable = null;
                    }
                    _actionContext = null;
                    _tableEditorParams = value;

                    // Gestures load even when no DataSource is set; with null parameters the call
                    // is skipped.
                    _tableEditorParams?.LoadGestures();

                    // Without a DataSource, _dataDocument and _actionContext stay null, the grid
                    // receives a null document and every command's CanExecute is asked with a null
                    // context.
                    if (_tableEditorParams?.DataSource != null)
                    {
                        _editTable = _tableEditorParams.DataSource;
                        _dataDocument = new DataDocument(_editTable);
                        _actionContext = new ActionContext(_dataDocument, this);
                    }
                    _viewGridModel.Document = _dataDocument;

                    // Queued at Render priority so the title update and column autosize run after
                    // the grid has taken the new document rather than inside the setter; it is
                    // queued even when the new value is null.
                    Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Render,
                        (Action)_Document_AfterCreate);
                }
            }
        }

        #region Properties

        /// <summary>
        /// Both are null when no document is loaded; ProcessCommandAction raises change
        /// notifications for them after every action.
        /// </summary>
        public int? DocumentColumns => _dataDocument?.DocumentTable?.Columns.Count;
        public int? DocumentRows => _dataDocument?.DocumentTable?.Rows.Count;

        public string? SelectionDesc => Selection?.MakeDescription();
        public int? SelectedCells => Selection?.CellCount;

        public EditTableGridModel GridView => _viewGridModel; 
        public CellSelection Selection
        {
            get => _cellSelection;
            set
            {
                // A null assignment is ignored and the previous selection stays in place.
                if (value == null)
                    return;
                // The new selection is passed through CheckSelection against the current data view
                // before it is compared and stored; with no document that view argument is null.
                value = value.CheckSelection(_dataDocument?.DataView);

                // The dependent description and cell count are re-raised only when SetAndNotify
                // reports that the stored selection actually changed.
                if (SetAndNotify(ref _cellSelection, value))
                {
                    RaisePropertyChanged("SelectionDesc");
                    RaisePropertyChanged("SelectedCells");
                }
            }
        }

        #endregion Properties

        #region Application Integration


        /// <summary>
        /// Handles only the "save" operation: it returns true even when Document_Save fails, and
        /// skips Document_AfterSave, so the table's dirty flag is not reset here. Any other
        /// parameter returns false.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "save")
            { 
                Document_Save();

                return true;
            }

            return false;
        }
        /// <summary>
        /// Save is allowed only while the document reports changes; every other operation is always
        /// allowed.
        /// </summary>
        public bool CanCompleteOperation(string parameter)
        {
            if (parameter == "save")
                return Document_HasChanged();

            return true;
        }

        /// <summary>
        /// With SilentClose set, the table is saved without asking and closing proceeds whatever
        /// the save returned. Otherwise the decision comes from Document_ConfirmClose.
        /// </summary>
        public bool ConfirmClose()
        {
            if (Document_CloseSilently())
            {
                Document_Save();
                return true;
            }
            if (Document_ConfirmClose())
                return true;
            else
                return false;
        }

        /// <summary>
        /// Forwards the allColumns flag to the grid; ProcessCommandAction and _Document_AfterCreate
        /// pass false here.
        /// </summary>
        public void AutoSizeAll(bool allColumns)
        {
            _viewGridModel.AutoSizeColumns(allColumns);
        }
        public void RedrawAll()
        {
            _viewGridModel.InvalidateAll();
        }

        /// <summary>
        /// Each Select method replaces the whole selection through the Selection setter, so the
        /// result goes through CheckSelection and raises the description and count notifications.
        /// </summary>
        public void SelectAll(bool select)
        {
            Selection = CellSelection.AllRange(select);
        }
        public void SelectColumns(int column, int count)
        {
            Selection = CellSelection.ColumnRange(column, count);
        }
        public void SelectRows(int row, int count)
        {
            Selection = CellSelection.RowRange(row, count);
        }
        public void SelectCells(CellRect cellRect)
        {
            Selection = CellSelection.CellRange(cellRect);
        }

        public void SetFontSize(double newFontSize)
        {
            _viewGridModel.SetFontSize(newFontSize);
        }
        public double GetFontSize()
        {
            return _viewGridModel.GetFontSize();
        }
        /// <summary>
        /// Column and row navigation build a cell from a single coordinate and let the grid scroll
        /// that cell into view.
        /// </summary>
        public void GotoColumn(int column)
        {
            _viewGridModel.ScrollModelIntoView(Cell.ColumnCell(column));
        }
        public void GotoRow(int row)
        {
            _viewGridModel.ScrollModelIntoView(Cell.RowCell(row));
        }
        public void GotoCell(Cell cell)
        {
            _viewGridModel.ScrollModelIntoView(cell);
        }

        /// <summary>
        /// Each command is created on first read and cached, so bindings keep one instance; its
        /// can-execute delegate reads _actionContext at call time, so it follows later Parameters
        /// changes.
        /// </summary>
        RelayCommand? _relayCmdDocumentSave = null;
        public RelayCommand CommandDocumentSave
        {
            get
            {
                if (_relayCmdDocumentSave == null)
                {
                    _relayCmdDocumentSave = new RelayCommand(ActionDocumentSave, ActionCanDocumentSave);
                }

                return _relayCmdDocumentSave;
            }
        }

        RelayCommand? _relayCmdCut = null;
        public RelayCommand CommandCut
        {
            get
            {
                if (_relayCmdCut == null)
                    _relayCmdCut = new RelayCommand(ActionCut, ActionCanCut);
                return _relayCmdCut;
            }
        }

        RelayCommand? _relayCmdCopy = null;
        public RelayCommand CommandCopy
        {
            get
            {
                if (_relayCmdCopy == null)
                    _relayCmdCopy = new RelayCommand(ActionCopy, ActionCanCopy);
                return _relayCmdCopy;
            }
        }

        RelayCommand? _relayCmdPaste = null;
        public RelayCommand CommandPaste
        {
            get
            {
                if (_relayCmdPaste == null)
                    _relayCmdPaste = new RelayCommand(ActionPaste, ActionCanPaste);
                return _relayCmdPaste;
            }
        }

        RelayCommand? _relayCmdDelete = null;
        public RelayCommand CommandDelete
        {
            get
            {
                if (_relayCmdDelete == null)
                    _relayCmdDelete = new RelayCommand(ActionDelete, ActionCanDelete);
                return _relayCmdDelete;
            }
        }


        RelayCommand? _relayCmdRowsAdd = null;
        public RelayCommand CommandRowsAdd
        {
            get
            {
                if (_relayCmdRowsAdd == null)
                    _relayCmdRowsAdd = new RelayCommand(ActionRowsAdd, ActionCanRowsAdd);
                return _relayCmdRowsAdd;
            }
        }

        RelayCommand? _relayCmdRowsDuplicate = null;
        public ICommand CommandRowsDuplicate
        {
            get
            {
                if (_relayCmdRowsDuplicate == null)
                    _relayCmdRowsDuplicate = new RelayCommand(ActionRowsDuplicate, ActionCanRowsDuplicate);
                return _relayCmdRowsDuplicate;
            }
        }


        RelayCommand? _relayCmdRowsDelete = null;
        public ICommand CommandRowsDelete
        {
            get
            {
                if (_relayCmdRowsDelete == null)
                    _relayCmdRowsDelete = new RelayCommand(ActionRowsDelete, ActionCanRowsDelete);
                return _relayCmdRowsDelete;
            }
        }

        RelayCommand? _relayCmdRowsSort = null;
        public ICommand CommandRowsSort
        {
            get
            {
                if (_relayCmdRowsSort == null)
                    _relayCmdRowsSort = new RelayCommand(ActionRowsSort, ActionCanRowsSort);
                return _relayCmdRowsSort;
            }
        }

        RelayCommand? _relayCmdRowsDeleteEmpty = null;
        public ICommand CommandRowsDeleteEmpty
        {
            get
            {
                if (_relayCmdRowsDeleteEmpty == null)
                    _relayCmdRowsDeleteEmpty = new RelayCommand(ActionRowsDeleteEmpty, ActionCanRowsDeleteEmpty);
                return _relayCmdRowsDeleteEmpty;
            }
        }
        RelayCommand? _relayCmdRowsDeleteDuplicate = null;
        public ICommand CommandRowsDeleteDuplicate
        {
            get
            {
                if (_relayCmdRowsDeleteDuplicate == null)
                    _relayCmdRowsDeleteDuplicate = new RelayCommand(ActionRowsDeleteDuplicate, ActionCanRowsDeleteDuplicate);
                return _relayCmdRowsDeleteDuplicate;
            }
        }
        RelayCommand? _relayCmdRowsDeleteAll = null;
        public ICommand CommandRowsDeleteAll
        {
            get
            {
                if (_relayCmdRowsDeleteAll == null)
                    _relayCmdRowsDeleteAll = new RelayCommand(ActionRowsDeleteAll, ActionCanRowsDeleteAll);
                return _relayCmdRowsDeleteAll;
            }
        }


        // Direct Handlers

        RelayCommand? _relayCmdAutoSizeColumnWidth = null;
        public ICommand CommandAutoSizeColumnWidth
        {
            get
            {
                if (_relayCmdAutoSizeColumnWidth == null)
                    _relayCmdAutoSizeColumnWidth = new RelayCommand(ActionAutoSizeColumnWidth, ActionCanAutoSizeColumnWidth);
                return _relayCmdAutoSizeColumnWidth;
            }
        }

        RelayCommand? _relayCmdZoom = null;
        public ICommand CommandZoom
        {
            get
            {
                if (_relayCmdZoom == null)
                    _relayCmdZoom = new RelayCommand(ActionZoom, ActionCanZoom);
                return _relayCmdZoom;
            }
        }
        RelayCommand? _relayCmdSelect = null;
        public ICommand CommandSelect
        {
            get
            {
                if (_relayCmdSelect == null)
                    _relayCmdSelect = new RelayCommand(ActionSelect, ActionCanSelect);
                return _relayCmdSelect;
            }
        }

        RelayCommand? _relayCmdUndo = null;
        public ICommand CommandUndo
        {
            get
            {
                if (_relayCmdUndo == null)
                    _relayCmdUndo = new RelayCommand(ActionUndo, ActionCanUndo);
                return _relayCmdUndo;
            }
        }

        RelayCommand? _relayCmdRedo = null;
        public ICommand CommandRedo
        {
            get
            {
                if (_relayCmdRedo == null)
                    _relayCmdRedo = new RelayCommand(ActionRedo, ActionCanRedo);
                return _relayCmdRedo;
            }
        }

        #endregion Application Integration

        #region Commands  

        /// <summary>
        /// Document_AfterSave clears the table's dirty flag and refreshes the title, and runs only
        /// when the save callback reported success.
        /// </summary>
        void ActionDocumentSave(object objParams)
        {
            if (Document_Save())
                Document_AfterSave();
        }
        /// <summary>
        /// Disabled when no save callback was supplied, even while the table has unsaved changes.
        /// </summary>
        bool ActionCanDocumentSave(object objParams)
        {
            if (_tableEditorParams?.SaveFunction == null)
                return false;
            return Document_HasChanged(); 
        }

        void ActionCut(object objParam)
        {
            // Cut and copy take the exchange configuration from the parameters as their default
            // format; it is null when no parameters or configuration were supplied.
            var cmdActionCut = new CmdActionCutView()
            {
                DefaultFormat = _tableEditorParams?.Configuration
            };
            ProcessCommandAction(cmdActionCut, objParam);
        }
        bool ActionCanCut(object objParam)
        {
            return CmdActionCutView.CanExecute(_actionContext, objParam);
        }

        void ActionCopy(object objParam)
        {
            var cmdActionCopy = new CmdActionCopyView()
            {
                DefaultFormat = _tableEditorParams?.Configuration
            };
            ProcessCommandAction(cmdActionCopy, objParam);
        }
        bool ActionCanCopy(object objParam)
        {
            return CmdActionCopyView.CanExecute(_actionContext, objParam);
        }

        void ActionPaste(object objParam)
        {
            ProcessCommandAction(new CmdActionPasteView(), objParam);
        }
        bool ActionCanPaste(object objParam)
        {
            return CmdActionPasteView.CanExecute(_actionContext, objParam);
        }

        void ActionDelete(object objParam)
        {
            ProcessCommandAction(new CmdActionDeleteView(), objParam);
        }
        bool ActionCanDelete(object objParam)
        {
            return CmdActionDeleteView.CanExecute(_actionContext, objParam);
        }


        void ActionRowsAdd(object objParam)
        {
            ProcessCommandAction(new CmdActionRowAdd(), objParam);
        }
        bool ActionCanRowsAdd(object objParam)
        {
            return CmdActionRowAdd.CanExecute(_actionContext, objParam);
        }

        /// <summary>
        /// Duplicate reuses the row-add action with Copy set, so its can-execute check is identical
        /// to the one for adding rows.
        /// </summary>
        void ActionRowsDuplicate(object objParam)
        {
            var cmdActionRowDup = new CmdActionRowAdd()
            {
                Copy = true
            };

            ProcessCommandAction(cmdActionRowDup, objParam);
        }
        bool ActionCanRowsDuplicate(object objParam)
        {
            return CmdActionRowAdd.CanExecute(_actionContext, objParam);
        }


        void ActionRowsDelete(object objParam)
        {
            ProcessCommandAction(new CmdActionRowsDelete(), objParam);
        }
        bool ActionCanRowsDelete(object objParam)
        {
            return CmdActionRowsDelete.CanExecute(_actionContext, objParam);
        }


        void ActionRowsSort(object objParam)
        {
            ProcessCommandAction(new CmdActionRowsSort(), objParam);
        }
        bool ActionCanRowsSort(object objParam)
        {
            return CmdActionRowsSort.CanExecute(_actionContext, objParam);
        }


        void ActionRowsDeleteEmpty(object objParam)
        {
            ProcessCommandAction(new CmdActionRowsDeleteEmpty(), objParam);
        }
        bool ActionCanRowsDeleteEmpty(object objParam)
        {
            return CmdActionRowsDeleteEmpty.CanExecute(_actionContext, objParam);
        }
 
        void ActionRowsDeleteDuplicate(object objParam)
        {
            ProcessCommandAction(new CmdActionRowsDeleteDuplicate(), objParam);
        }
        bool ActionCanRowsDeleteDuplicate(object objParam)
        {
            return CmdActionRowsDeleteDuplicate.CanExecute(_actionContext, objParam);
        }

        void ActionRowsDeleteAll(object objParam)
        {
            ProcessCommandAction(new CmdActionRowsDeleteAll(), objParam);
        }
        bool ActionCanRowsDeleteAll(object objParam)
        {
            return CmdActionRowsDeleteAll.CanExecute(_actionContext, objParam);
        }


        // Direct Handlers
        void ActionAutoSizeColumnWidth(object objParam)
        {
            ProcessCommandAction(new CmdActionAutoSizeColumnWidth(), objParam);
        }
        bool ActionCanAutoSizeColumnWidth(object objParam)
        {
            return CmdActionAutoSizeColumnWidth.CanExecute(_actionContext, objParam);
        }


        void ActionZoom(object objParam)
        {
            ProcessCommandAction(new CmdActionZoom(), objParam);
        }
        bool ActionCanZoom(object objParam)
        {
            return CmdActionZoom.CanExecute(_actionContext, objParam);
        }

        void ActionSelect(object objParam)
        {
            ProcessCommandAction(new CmdActionSelect(), objParam);
        }
        bool ActionCanSelect(object objParam)
        {
            return CmdActionSelect.CanExecute(_actionContext, objParam);
        }


        void ActionUndo(object objParam)
        {
            // Undo and redo receive the context in their constructor as well as through Execute in
            // ProcessCommandAction.
            var cmdActionUndo = new CmdActionUndo(this._actionContext);

            ProcessCommandAction(cmdActionUndo, objParam);
        }
        bool ActionCanUndo(object objParam)
        {
            return CmdActionUndo.CanExecute(_actionContext, objParam);
        }

        void ActionRedo(object objParam)
        {
            var cmdActionRedo = new CmdActionRedo(this._actionContext);

            ProcessCommandAction(cmdActionRedo, objParam);
        }
        bool ActionCanRedo(object objParam)
        {
            return CmdActionRedo.CanExecute(_actionContext, objParam);
        }

        #endregion Commands

        #region Command Actions


        /// <summary>
        /// Single execution path for all command handlers here; it is public, so other callers
        /// holding this model can run actions through the same undo and refresh steps.
        /// </summary>
        public void ProcessCommandAction(ICommandAction commandAction, object objParam)
        {
            // Actions flagged as structure changes hold grid notifications for the duration of
            // Execute.
            if (commandAction.StructureChange == true)
            {
                _viewGridModel.HoldNotify();
            }
            try
            {
                // The wait cursor is cleared in finally, so an exception from Execute does not
                // leave it set; the exception still propagates and none of the refresh steps below
                // run.
                Mouse.OverrideCursor = Cursors.Wait;

                ActionCapture? actionCapture = commandAction.Execute(_actionContext, objParam);

                // A null capture, or one without changes, is not pushed, so an action that changed
                // nothing leaves no undo entry.
                if (actionCapture != null)
                {
                    if (actionCapture.HasChanges())
                        _dataDocument.UndoBroker.UndoStack.Push(actionCapture);
                }
            }
            finally
            {
                Mouse.OverrideCursor = null;
            }

            // ReleaseNotify is called after every action, whether or not HoldNotify was called;
            // when it returns false the whole grid is invalidated.
            if (_viewGridModel.ReleaseNotify() == false)
            {
                _viewGridModel.InvalidateAll();
            }

            if (commandAction.StructureChange == true)
            {
                // After a structure change the columns are resized with allColumns false, the same
                // call made after a document is created.
                _viewGridModel.AutoSizeColumns(false);
            }
            if (commandAction.RefreshClipboard == true)
            {
                // Re-checks clipboard contents only for actions that set RefreshClipboard.
                ClipboardManager.CheckClipboardData();
            }

            // Row and column counts and the title, which carries the changed flag, are refreshed
            // after every action that returns normally, whether or not it changed anything.
            RaisePropertyChanged("DocumentRows");
            RaisePropertyChanged("DocumentColumns");
            Application_UpdateTitle();
        }

        /// <summary>
        /// Runs on the dispatcher after each Parameters change, including a change to null, when
        /// the grid is left with no document.
        /// </summary>
        void _Document_AfterCreate()
        {
            Application_UpdateTitle();
            _viewGridModel?.AutoSizeColumns(false);
            _viewGridModel?.InvalidateAll();
        }


        void Application_UpdateTitle()
        {
            // Falls back to a fixed name when the parameters are null or give an empty table name;
            // the document's changed flag is passed to the title helper.
            string tableName = _tableEditorParams?.TableName;
            if(string.IsNullOrEmpty(tableName))
                tableName = "Data Table";
            InstanceTitle = TitleHelper.MakeFileTitle("Garridor Data Gear", tableName, Document_HasChanged());
        }

        bool Document_CloseSilently()
        { 
            // False when no parameters are set, so closing then goes through the confirmation
            // path.
            if (_tableEditorParams == null)
                return false;
            return _tableEditorParams.SilentClose;
        }

        /// <summary>
        /// Returns true to allow closing. With no changes it returns true without asking. If the
        /// user chooses to save, closing proceeds only if the save succeeds; if they decline,
        /// closing proceeds unless the message reports Cancelled, e.g. Proceed false and Cancelled
        /// false gives true, while Cancelled true gives false.
        /// </summary>
        bool Document_ConfirmClose()
        {  
            bool confirmRes = true;

            if (Document_HasChanged())
            {
                MsgActionConfirmSingle msgActionConfirm = new MsgActionConfirmSingle()
                {
                    Name = "Confirm Close",
                    Message = "The table has changed. Would you like to save it?",
                    ShowCancel = true
                };

                // The answer is read back from the same message object's Proceed and Cancelled
                // properties after SendOne returns.
                ApplicationInstance.Current.Mediator.SendOne(this, msgActionConfirm);

                if (msgActionConfirm.Proceed)
                {
                    confirmRes = Document_Save();
                }
                else
                {
                    confirmRes = !msgActionConfirm.Cancelled;
                }
            }

            return confirmRes;
        }

        /// <summary>
        /// Returns false without calling anything when there is no callback or no document. The
        /// grid model's data source, not _editTable, is handed to the callback, and the document is
        /// marked saved only after the callback reports success.
        /// </summary>
        bool Document_Save()
        {
            if (_tableEditorParams?.SaveFunction == null)
                return false;

            if (_dataDocument == null)
                return false;

            if (_tableEditorParams.SaveTable(_viewGridModel.DataSource))
            {
                _dataDocument.SaveComplete();
                return true;
            }
            return false;
        }
        bool Document_HasChanged()
        { 
            // False with no document loaded, which also disables the save command and skips the
            // close prompt.
            if (_dataDocument == null)
                return false;

            return _dataDocument.HasChanged();
        }

        void Document_AfterSave()
        {
            // _editTable is non-null here: this runs only after a successful save, which needs
            // _dataDocument, and that is created in the same step as _editTable.
            _editTable.ResetDirty();
            Application_UpdateTitle();
        }

        void UpdateReturnParams()
        {
        }

        #endregion Commands

        void SettingsLoad()
        {
        }
        void SettingsSave()
        {
        }

    }
}
