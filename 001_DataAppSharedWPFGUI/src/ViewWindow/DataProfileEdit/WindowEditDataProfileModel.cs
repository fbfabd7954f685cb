/*
 * Drives the window that edits the set of data profiles. Setting Parameters loads the caller's
 * profiles into a private working collection, which an adaptor mirrors into ViewProfiles as
 * wrapped items for the list. The commands add, copy, delete, move, reset, import and export
 * profiles against that working collection. The selected item decides PanelItem: a
 * DataProfile_EditModel for a real profile, otherwise the guide DataProfile_HomeModel. Nothing
 * reaches the caller until DataProfile_Save hands the working collection to the save callback and
 * resets its change tracking, which the save command and the close prompt both read.
 */
using DataApp.Shared.Engine.FormatList;
using DataApp.Shared.Engine.FormatList.Helper;
using DataApp.Shared.WPFGUI.Constant;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.Params;
using DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit.View;
using WelmeLio.ApplicationCore.WPF.Helper;
using WelmeLio.ApplicationCore.WPF.ViewModel;
using WelmeLio.Core.Architecture.EntityRelationship;
using WelmeLio.Core.Collections.Events;
using WelmeLio.Core.Collections.Interfaces;
using WelmeLio.Core.MVVM.Helper;
using WelmeLio.Core.MVVM.ListSync;
using WelmeLio.Core.MVVM.ViewModel.BoundTypes;
using WelmeLio.Core.WPFGUI.Areas.Confirmation.Messages;
using WelmeLio.Core.WPFGUI.Messages;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Input;

namespace DataApp.Shared.WPFGUI.ViewWindow.DataProfileEdit
{
     public class WindowEditDataProfileModel : BaseWindowViewModel
    {
        #region Constructor
        /// <summary>
        /// Order matters here: the working collection and the wrapper collection must both exist
        /// before the adaptor joins them. The change handler keeps InstanceTitle in step with every
        /// edit, and the lambda wraps each DataProfile in an ItemEdit for display.
        /// </summary>
        public WindowEditDataProfileModel() 
        {
            _formatCollection = new DataProfileCollection();
            _formatCollection.CollectionChanged += _formatCollection_CollectionChanged;
            _viewProfiles = new BoundItemCollectionSelect<DataProfile, ItemEdit<DataProfile>>(t =>
            {
                return new ItemEdit<DataProfile>(t);
            });

            _viewSyncAdaptor = new ObservableToBoundAdaptor<DataProfile, ItemEdit<DataProfile>>(_formatCollection, _viewProfiles, true);
        }
        #endregion
        #region Window
        /// <summary>
        /// Disposes the adaptor before dropping the collections it joins, and unhooks the change
        /// handler. Parameters = null then runs its setter with both collections already null: the
        /// ?. call skips Clear, CheckSelection returns at once, and the title is built from a null
        /// change flag.
        /// </summary>
        protected override void DisposeObject()
        {
            if (_viewSyncAdaptor != null)
            {
                _viewSyncAdaptor.Dispose();
                _viewSyncAdaptor = null;
            }
            if (_viewProfiles != null)
            {
                _viewProfiles = null;
            }
            if (_formatCollection != null)
            {
                _formatCollection.CollectionChanged -= _formatCollection_CollectionChanged;
                _formatCollection = null;
            }
            Parameters = null;

            base.DisposeObject();
        }
        #endregion

        #region OverallPanel
        /// <summary>
        /// Default title until Parameters is set; after that DataProfile_UpdateTitle replaces it.
        /// </summary>
        private string _strInstanceTitle = "Edit Data Profile";
        public string InstanceTitle 
        { 
            get => _strInstanceTitle;
            set => SetAndNotify(ref _strInstanceTitle, value);
        }
        #endregion
        #region Parameters
        private DataProfileEditParams _dataProfileParams;
        private DataProfileCollection _formatCollection;
        private ObservableToBoundAdaptor<DataProfile, ItemEdit<DataProfile>> _viewSyncAdaptor;
        /// <summary>
        /// Assigning the same instance again does nothing. Switching to different parameters first
        /// empties the working collection. It then loads the new Formats and calls ResetChanged, so
        /// the freshly loaded state is not reported as an edit. Finally it selects a profile and
        /// refreshes the title.
        /// </summary>
        public DataProfileEditParams Parameters
        {
            get { return _dataProfileParams; }
            set
            {
                if (!Equals(_dataProfileParams, value))
                {
                    // Reset collection if we are changing
                    if (_dataProfileParams != null)
                    {
                        _formatCollection?.Clear();
                    }

                    _dataProfileParams = value;

                    if (_dataProfileParams != null)
                    {
                        // Commands edit this model's own collection; the caller's Formats is read
                        // here and receives nothing back except through the save callback.
                        _formatCollection?.SetFromCopy(_dataProfileParams.Formats);
                        _formatCollection?.ResetChanged();
                    }

                    // Selects the first profile if nothing is selected yet, or shows the guide
                    // when there are no profiles.
                    CheckSelection(0);
                    DataProfile_UpdateTitle();
                    // ViewProfiles is a getter-only property, so this notification is what makes
                    // bindings re-read it after the reload.
                    RaisePropertyChanged(nameof(ViewProfiles));
                }
            }
        }
        #endregion
        #region Panel
        /// <summary>
        /// Model of the detail panel; set by ProfileSelected, CheckSelection and ActionShowOption.
        /// </summary>
        private DataProfile_BaseModel _objPanelModel;
        public DataProfile_BaseModel PanelItem 
        { 
            get => _objPanelModel; 
            set => SetAndNotify(ref _objPanelModel, value); 
        }
        #endregion


        #region Query
        private BoundItemCollectionSelect<DataProfile, ItemEdit<DataProfile>> _viewProfiles;
        public BoundItemCollectionSelect<DataProfile, ItemEdit<DataProfile>> ViewProfiles => _viewProfiles;

        private ItemSelect<DataProfile> _profileCurrent;
        /// <summary>
        /// A selection with no model, including a null selection, shows the guide and keeps a guide
        /// model that is already in place. A real profile reuses the existing edit model if there
        /// is one and only swaps its Format, so the edit panel is not rebuilt on each change of
        /// selection.
        /// </summary>
        public ItemSelect<DataProfile> ProfileSelected
        {
            get => _profileCurrent;
            set
            {
                if (!Equals(_profileCurrent, value))
                {
                    _profileCurrent = value;
                    RaisePropertyChanged(nameof(ProfileSelected));
                    if (_profileCurrent?.Model is null)
                    {
                        if (PanelItem is not DataProfile_HomeModel)
                        {
                            PanelItem = new DataProfile_HomeModel();
                        }
                    }
                    else
                    {
                        if (PanelItem is not DataProfile_EditModel objEdit)
                        {
                            objEdit = new DataProfile_EditModel();
                            PanelItem = objEdit;
                        }
                        objEdit.Format = _profileCurrent.Model;
                    }
                }
            }
        }

        #endregion
        #region Extensions
        /// <summary>
        /// False until Parameters is set; after that, true only when the caller supplied a
        /// set-extensions action.
        /// </summary>
        public bool CanSetAscociations
        {
            get
            {
                if (_dataProfileParams == null)
                {
                    return false;
                }
                return _dataProfileParams.CanSetAscociations;
            }
        }
        #endregion

        #region Complete Operation
        /// <summary>
        /// Returns whether the save succeeded for "save"; any other parameter reports false without saving.
        /// </summary>
        public bool? CompleteOperation(string parameter)
        {
            if (parameter == "save")
            {
                // Perform Save Here
                return DataProfile_Save();
            }
            return false;
        }
        /// <summary>
        /// "save" is offered only while the working collection has unsaved changes; every other
        /// parameter is always allowed.
        /// </summary>
        public bool CanCompleteOperation(string parameter)
        {
            if (parameter == "save")
            {
                // Current Profile
                return _formatCollection.HasChanged();
            }
            return true;
        }
        #endregion
        #region Confirm Close
        /// <summary>
        /// Returns true at once when nothing has changed. Otherwise it asks the user with a prompt
        /// that allows cancel. Proceeding saves, and the window closes only if DataProfile_Save
        /// returned true. Declining closes the window and drops the edits, unless the user
        /// cancelled, in which case the window stays open.
        /// </summary>
        public bool ConfirmClose()
        {
            bool canClose = true;
            if (_formatCollection.HasChanged())
            {
                MsgActionConfirmSingle objMessage = new()
                {
                    Name = "Confirm Close",
                    Message = "The current Data Profiles have changed. Would you like to save them?",
                    ShowCancel = true,
                };
                ApplicationInstance.Current.Mediator.SendOne(this, objMessage);
                if (objMessage.Proceed)
                {
                    canClose = DataProfile_Save();
                }
                else
                {
                    canClose = !objMessage.Cancelled;
                }
            }
            return canClose;
        }
        #endregion

        #region Commands
        private RelayCommand _relayCmdAdd;
        private RelayCommand _relayCmdDelete;
        private RelayCommand _relayCmdMove;
        private RelayCommand _relayCmdCopy;
        private RelayCommand _relayCmdReset;
        private RelayCommand _relayCmdSaveAssociations;
        private RelayCommand _relayCmdSave;
        private RelayCommand _relayCmdShowOption;
        private RelayCommand _relayCmdImportProfiles;
        private RelayCommand _relayCmdExportProfiles;

        /// <summary>
        /// Each command is created on first access and cached in its field, so bindings always get
        /// the same instance; Add, ShowOption, Import and Export have no can-execute check.
        /// </summary>
        public ICommand CommandAdd => _relayCmdAdd ?? (_relayCmdAdd = new RelayCommand(ActionAdd));
        public ICommand CommandDelete => _relayCmdDelete ?? (_relayCmdDelete = new RelayCommand(ActionDelete, ActionCanDelete));
        public ICommand CommandMove => _relayCmdMove ?? (_relayCmdMove = new RelayCommand(ActionMove, ActionCanMove));
        public ICommand CommandCopy => _relayCmdCopy ?? (_relayCmdCopy = new RelayCommand(ActionCopy, ActionCanCopy));
        public ICommand CommandReset => _relayCmdReset ?? (_relayCmdReset = new RelayCommand(ActionReset, ActionCanReset));
        public ICommand CommandSaveAssociations => _relayCmdSaveAssociations ?? (_relayCmdSaveAssociations = new RelayCommand(ActionSaveAssociations, ActionCanSaveAssociations));
        public ICommand CommandSave => _relayCmdSave ?? (_relayCmdSave = new RelayCommand(ActionSave, ActionCanSave));
        public ICommand CommandShowOption => _relayCmdShowOption ?? (_relayCmdShowOption = new RelayCommand(ActionShowOption));
        public ICommand CommandImportProfiles => _relayCmdImportProfiles ?? (_relayCmdImportProfiles = new RelayCommand(ActionImportProfiles));
        public ICommand CommandExportProfiles => _relayCmdExportProfiles ?? (_relayCmdExportProfiles = new RelayCommand(ActionExportProfiles));

        #region Action Add

        /// <summary>
        /// Adds a profile named from "New Format" through AddNextName and selects it. The wrapper
        /// is looked up in _viewProfiles right after the add, so this depends on the adaptor having
        /// added it during that call.
        /// </summary>
        private void ActionAdd(object objParam)
        {
            DataProfile objNewFormat = _formatCollection.AddNextName("New Format");
            ProfileSelected = _viewProfiles[objNewFormat];
        }
        #endregion
        #region Action Delete
        /// <summary>
        /// Enabled only while something is selected. The index is taken before removal and the
        /// selection is cleared, so CheckSelection picks whatever now sits at that index. Deleting
        /// index 1 of [A,B,C] leaves [A,C] and selects C. Deleting index 2 leaves [A,B], and
        /// Min(2,1)=1 selects B. Deleting the only profile shows the guide.
        /// </summary>
        private void ActionDelete(object objParam)
        {
            DataProfile objFormat = ProfileSelected.Model;

            if (objFormat != null)
            {
                MsgActionConfirmSingle objMessage = new()
                {
                    Name = "Confirm Delete Step",
                    Message = "Are you sure you want to delete this Profile?"
                };
                ApplicationInstance.Current.Mediator.SendOne(this, objMessage);
                if (objMessage.Proceed)
                {
                    int intLocation = _formatCollection.IndexOf(objFormat);
                    _formatCollection.RemoveAt(intLocation);

                    ProfileSelected = null;
                    CheckSelection(intLocation);
                }
            }
        }

        private bool ActionCanDelete(object objParam)
        {
            return ProfileSelected != null;
        }
        #endregion
        #region Action Move
        /// <summary>
        /// The parameter must be "up" or "down"; anything else does nothing. Selected indexes are
        /// turned into a list before any MoveItem call, so the moves cannot alter the sequence
        /// being read. Each selected profile shifts one place, -1 for up and +1 for down, and the
        /// two directions call GetSelectedIndexes with opposite arguments.
        /// </summary>
        private void ActionMove(object objParam)
        {
            string strParam = objParam as string;
            switch (strParam)
            {
                case "up":
                    foreach (int intIndex in _viewProfiles.GetSelectedIndexes(false).ToList())
                    {
                        _formatCollection.MoveItem(intIndex, -1);
                    }
                    break;
                case "down":
                    foreach (int intIndex in _viewProfiles.GetSelectedIndexes(true).ToList())
                    {
                        _formatCollection.MoveItem(intIndex, 1);
                    }
                    break;
            }
        }
        /// <summary>
        /// Same parameter rule as ActionMove: an unknown parameter or a disposed list gives false,
        /// and otherwise the list decides whether the selection can move that way.
        /// </summary>
        private bool ActionCanMove(object objParam)
        {
            if (_viewProfiles == null) return false;

            string strParam = objParam as string;
            switch (strParam)
            {
                case "up":
                    return _viewProfiles.SelectionCanMoveUp();
                case "down":
                    return _viewProfiles.SelectionCanMoveDown();
                default:
                    return false;
            }
        }
        #endregion
        #region Action Copy
        /// <summary>
        /// Inserts the copy straight after its source, so copying the profile at index 2 inserts at
        /// 3. InsertNextName derives its name from the source name, and the new profile is then
        /// selected through the list.
        /// </summary>
        private void ActionCopy(object objParam)
        {
            DataProfile objFormat = ProfileSelected.Model;

            if (objFormat != null)
            {
                int intLocation = _formatCollection.IndexOf(objFormat);
                objFormat = _formatCollection.InsertNextName(intLocation + 1, objFormat.Name, objFormat);
                _viewProfiles.SetSelectedItem(objFormat);
            }
        }
        private bool ActionCanCopy(object objParam)
        {
            return ProfileSelected != null;
        }
        #endregion
        #region Action Reset
        /// <summary>
        /// ResetDefaults works on the working collection only; like every command here, the result
        /// reaches the caller only after a save.
        /// </summary>
        private void ActionReset(object objParam)
        {
            DataProfileCollection objFormatList = _formatCollection;
            if (objFormatList == null) return;

            DataProfileHelper.ResetDefaults(objFormatList);
        }
        private bool ActionCanReset(object objParam)
        {
            return true;
        }
        #endregion
        #region Action SaveAssociations
        /// <summary>
        /// Saves first and then asks the caller's set-extensions action to run; ShowSetExtensions
        /// does nothing when no such action was given.
        /// </summary>
        private void ActionSaveAssociations(object objParam)
        {
            DataProfile_Save();
            _dataProfileParams.ShowSetExtensions();
        }
        private bool ActionCanSaveAssociations(object objParam)
        {
            return true;
        }
        #endregion
        #region Action Save
        private void ActionSave(object objParam)
        {
            DataProfile_Save();
        }
        /// <summary>
        /// Save is enabled only while the working collection reports changes, and the ResetChanged
        /// in DataProfile_Save turns it off again.
        /// </summary>
        private bool ActionCanSave(object obj)
        {
            return _formatCollection.HasChanged();
        }
        #endregion
        #region Action ShowOption
        /// <summary>
        /// Clearing the selection already puts a guide in place if none is there; the next line
        /// then replaces it with a fresh DataProfile_HomeModel in every case.
        /// </summary>
        private void ActionShowOption(object objParam)
        {
            ProfileSelected = null;
            PanelItem = new DataProfile_HomeModel();
        }

        /// <summary>
        /// The dialog starts from the last folder used, with MyDocuments passed as the fallback,
        /// and the chosen file's location is recorded before reading. Each profile read from the
        /// file is appended with AddNextName under its own name. A file that does not exist adds
        /// nothing, and an exception during reading is caught, so profiles added before it stay in
        /// the collection.
        /// </summary>
        private void ActionImportProfiles(object objParam)
        {
            MsgShowOpenFile objMessage = new()
            {
                Title = "Import Data Edit Profiles",
                Filter = "Profile Files (*.editprof)|*.editprof|All Files (*.*)|*.*" ,
                InitialDirectory = AppFacilities.GetLastLocation(OptionPathUser.LastUtilityOpened, Environment.SpecialFolder.MyDocuments)
            };

            if (ApplicationInstance.Current.Mediator.SendOne(this, objMessage)
                && objMessage.Proceed)
            {
                // Do extra work
                try
                {
                    AppFacilities.UpdateLastLocation(OptionPathUser.LastUtilityOpened, objMessage.FileName);
                    if (System.IO.File.Exists(objMessage.FileName))
                    {
                        foreach(DataProfile objFormat in DataProfileCollection.FromFile(objMessage.FileName))
                        {
                            _formatCollection.AddNextName(objFormat.Name, objFormat);
                        }
                    }
                }
                catch
                {
                    
                }
            }
        }

        /// <summary>
        /// Writes the whole working collection, unsaved edits included, to the chosen file. The
        /// last location is recorded before writing, and any exception from ToFile is caught, with
        /// no message shown.
        /// </summary>
        private void ActionExportProfiles(object objParam)
        {
            MsgShowSaveFile objMessage = new()
            {
                Title = "Export Data Edit Profiles",
                Filter = "Profile Files (*.editprof)|*.editprof|All Files (*.*)|*.*",
                InitialDirectory = AppFacilities.GetLastLocation(OptionPathUser.LastUtilityOpened, Environment.SpecialFolder.MyDocuments)
            };

            if (ApplicationInstance.Current.Mediator.SendOne(this, objMessage)
                && objMessage.Proceed)
            {
                // Do extra work
                AppFacilities.UpdateLastLocation(OptionPathUser.LastUtilityOpened, objMessage.FileName);
                try
                {
                    DataProfileCollection.ToFile(_formatCollection, objMessage.FileName, true);
                }
                catch
                {

                }
            }
        }
        #endregion
        #endregion

        #region Format List
        #region Format List Changes
        /// <summary>
        /// Any change to the working collection refreshes the window title so that it follows
        /// HasChanged.
        /// </summary>
        private void _formatCollection_CollectionChanged(IObservableCollectionIndexed<DataProfile> sender, CollectionChangeEventIndexedEventArgs<DataProfile> args)
        {
            DataProfile_UpdateTitle();
        }
        #endregion
        #region DataProfile_UpdateTitle
        /// <summary>
        /// HasChanged is read through ?. so that, once the collection is null after disposal, the
        /// title helper receives null instead of the code throwing.
        /// </summary>
        private void DataProfile_UpdateTitle()
        {
            InstanceTitle = TitleHelper.MakeWindowTitle("Edit Data Profiles", _formatCollection?.HasChanged());
        }
        #endregion
        #region DataProfile_Save
        /// <summary>
        /// Returns false and leaves change tracking alone when the parameters hold no save action.
        /// Otherwise it hands over the working collection and calls ResetChanged, so the save
        /// command and ConfirmClose see no pending edits.
        /// </summary>
        private bool DataProfile_Save()
        {
            bool bResult = false;
            if (_dataProfileParams.Save(_formatCollection))
            {
                _formatCollection.ResetChanged();
                bResult = true;
            }
            return bResult;
        }
        #endregion
        #region CheckSelection
        /// <summary>
        /// Acts only when nothing is selected. It picks the item at intPosition, clamped to the
        /// last index, or shows the guide when the list is empty. For example, position 5 with 3
        /// items selects index 2.
        /// </summary>
        private void CheckSelection(int intPosition)
        {
            if (_viewProfiles == null) return;

            if (ProfileSelected == null)
            {
                if (_viewProfiles.Count > 0)
                {
                    intPosition = System.Math.Min(intPosition, _viewProfiles.Count - 1);
                    ProfileSelected = _viewProfiles[intPosition];
                }
                else
                {
                    PanelItem = new DataProfile_HomeModel();
                }
            }
        }
        #endregion
        #endregion
    }
}
